/*
 * Lifts an actor onto this object's collider in timed phases: it grabs, faces the object's yaw,
 * jumps while steering toward the nearest bounds point, catches once the right hand reaches the
 * top, then pushes up. Gravity and the climbing flag are restored at the end, even after a miss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using KGFUtils;

public class ClimbableLedge : MonoBehaviour {

	public float jumpPower = 5f;

	#region Startup and Shutdown

	// Use this for initialization
	void Start () {
		
	}

	#endregion

	#region API

	public void startClimbing(GameActor actor) {
		if(actor.isClimbing == false) {
			StartCoroutine(doStartClimbing(actor) );
		}
	}

	IEnumerator doStartClimbing(GameActor actor) {
		
		if(actor.isPlayer() ) {
			PlayerInterface.instance.stopMovement();
		}

		//coming from swimming... skip animations
		if(actor.isSwimming) {
			actor.isClimbing = true;
			yield return null;
			yield return null;
		}
		
		actor.gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.Grab, true );
		actor.isClimbing = true;
		actor.gravity = 0f;
		yield return null;
		yield return null;

		// Only the yaw is kept, so the actor stays upright while facing the ledge's direction.
		Vector3 angles = new Vector3(0f,transform.rotation.eulerAngles.y, 0f);

		actor.myTransform.rotation = Quaternion.Euler(angles);
		if(PlayerInterface.instance.currentActor == actor) {
			SwipeLook.instance.rotateView(actor.myTransform.forward );
			if(CameraMgr.instance.cameraModeId == CameraMgr.Mode.First) {
				SwipeLook.instance.lookAngleFirstPerson = 0f;
			}
		}
		

		//Jump Up, 
		bool done = false;

		actor.moveY = 0f;
		float timeElapsed = 0f;
		// The target stays fixed horizontally; its y is overwritten each frame with the actor's
		// own, so climbMove has no vertical part.
		Vector3 closestPoint = gameObject.GetComponent<Collider>().ClosestPointOnBounds(actor.myTransform.position);
		Vector3 targetPoint = closestPoint;
		yield return new WaitForSeconds(0.4f);
		timeElapsed += 0.4f;
		actor.moveY = jumpPower;
		yield return new WaitForSeconds(0.4f);
		timeElapsed += 0.4f;

		while(done == false) {
			timeElapsed += Time.deltaTime;
			// The rise ends once moveY has reached zero; gravity is still applied on that last
			// frame.
			if(actor.moveY <= 0f) {
				print("falling back down");
				done = true;
			}
			actor.moveY += Time.deltaTime * GameActor.DEFAULT_GRAVITY;

			targetPoint.y = actor.myTransform.position.y;

			if(Vector3.Distance(actor.myTransform.position, targetPoint) > 0.05f) {
				actor.climbMove = (targetPoint - actor.myTransform.position).normalized * Time.deltaTime * 2f;
				Debug.DrawLine(actor.myTransform.position, targetPoint);
			} else {
				actor.climbMove = Vector3.zero;
			}
			yield return null;
		}

		done = false;

		//try to catch ledge
		while(done == false) {
			timeElapsed += Time.deltaTime;
			// timeElapsed already counts the 0.8 seconds of waits and the rise, so the catch
			// window closes 1.5 seconds after the first wait began.
			if(timeElapsed > 1.5f) {
				print("Missed ledge");
				done = true;
				actor.isClimbing = false;
			} else
			if(actor.gameModel.animator.GetBoneTransform(HumanBodyBones.RightHand).position.y - 0.05f >= GetComponent<Collider>().bounds.max.y) {
				actor.moveY += Time.deltaTime * GameActor.DEFAULT_GRAVITY;
			} else {
				actor.moveY = 0f;
				actor.gravity = 0f;
				print("Caught ledge");
				done = true;
			}
			yield return null;
		}
		
		// A miss leaves isClimbing false, which skips the pull-up.
		done = (actor.isClimbing == false);
		timeElapsed = 0f;
		//pull up
		while(done == false) {
			timeElapsed += Time.deltaTime;
			if(timeElapsed > 2f) {
				done = true;
			}
			if(actor.myTransform.position.y - 0.5f < GetComponent<Collider>().bounds.max.y) {
				actor.moveY = 0.1f;
			} else {
				actor.gameModel.animatorGameModel.resetAnimationState();
				done = true;
			}
			yield return null;
		}

		actor.gravity = GameActor.DEFAULT_GRAVITY;
		actor.isClimbing = false;
	}

	#endregion

	#region Editor Tools

	void OnDrawGizmos() {
		Gizmos.color = Color.cyan;
		if(GetComponent<Collider>() != null) {
			Gizmos.DrawWireSphere(GetComponent<Collider>().bounds.center, 1f);
		}
	}

	#endregion


}
