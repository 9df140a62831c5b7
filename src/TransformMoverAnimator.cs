/*
 * Walks an object through a list of waypoints and drives a float parameter on every child
 * Animator, 0 when idle or turning and speed when walking. configure only sets fields and returns
 * the component. startMove ignores calls while isMoving is set, and doMove clears it after the
 * last waypoint. doMove waits, optionally turns toward the first point, then steers gradually
 * toward each point while moving along its own forward axis. Because of this, the path curves
 * instead of running straight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TransformMoverAnimator : MonoBehaviour {
	public bool faceDirFirst = false;
	public float speed;
	public string paramMove;
	public bool isMoving = false;

	protected Animator[] animators;
	protected Transform myTransform;
	
	int layerHit;
	float h;
	Vector3 tmpPos;
	
	public static TransformMoverAnimator configure(GameObject obj, float speed, bool faceDirFirst, string paramMove) {
		TransformMoverAnimator mover = obj.GetComponent<TransformMoverAnimator>();
		if (mover == null) {
			mover = obj.AddComponent<TransformMoverAnimator>();
		}
		mover.speed = speed;
		mover.faceDirFirst = faceDirFirst;
		mover.paramMove = paramMove;
		return mover;
	}
	
	void Awake() {
		myTransform = transform;
	}
	
	void Start () {
	}
	
	public void startMove(List<Vector3> listPos, float delay) {
		if (!isMoving) {
			isMoving = true;
			StartCoroutine(doMove(listPos, delay));
		}
	}
	
	/// <summary>
	/// Reads animators, which doMove fills first, so this runs only inside a move.
	/// </summary>
	protected void updateAnimator(float f) {
		if (Util.isValid(paramMove)) {
			foreach (Animator animator in animators) {
				animator.SetFloat(paramMove, f);
			}
		}
	}
	
	IEnumerator doMove(List<Vector3> listPos, float delay) {
		animators = gameObject.GetComponentsInChildren<Animator>();
		
		bool done = false;
		
		if (delay > 0f) {
			float timeElapsed = 0f;
			while (!done) {
				updateAnimator(0f);
				if (MyGameMgr.getInstance().getWorldHeight(myTransform.position, out h)) {
					tmpPos = myTransform.position;
					if (tmpPos.y > h) {
						myTransform.position += -10f * Vector3.up * Time.deltaTime;
					}
				}
				if (timeElapsed >= delay) {
					done = true;
				}
				
				timeElapsed += Time.deltaTime;
				yield return null;
			}
		}
		
		// listPos must hold at least one point, because the first one is read here.
		Vector3 dir = listPos[0] - myTransform.position;
		dir.y = 0f;
		dir.Normalize();
		
		done = false;
		
		if (faceDirFirst) {
			while (!done) {
				if (Vector3.Dot(myTransform.forward, dir) >= 0.99f) {
					done = true;
				} else {
					myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * 8f);
					updateAnimator(0f);
				}
				yield return null;
			}
		}
		
		foreach (Vector3 pos in listPos) {
			done = false;

			while (!done) {
				dir = pos - myTransform.position;
				dir.y = 0f;
				dir.Normalize();

				// The slow turn rate, 3 against 8 for the initial turn, lets the object arc toward
				// each point.
				myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * 3f);
				
				tmpPos = myTransform.position;
				tmpPos.y = pos.y;

				if (Vector3.Distance(pos, tmpPos) > 1.5f) {
					myTransform.position += myTransform.forward * speed * Time.deltaTime;
					
					clampToGround();
					
					updateAnimator(speed);
					yield return null;
				}else if (Physics.Raycast(myTransform.position + Vector3.up, myTransform.forward, 2f, MyGameMgr.layerMaskWorldWithDefault)) {
					done = true;
				}else if (Vector3.Distance(pos, tmpPos) > 0.3f) {
					// Scales speed by the full distance, for example 0.6 away at speed 5 gives 3
					// units per second.
					myTransform.position += myTransform.forward  * (Vector3.Distance(pos, myTransform.position) * speed * Time.deltaTime);
					clampToGround();
					
					updateAnimator(speed);
					yield return null;
				}else{
					done = true;
				}
			}
		}

		clampToGround();
		
		updateAnimator(0f);
		
		isMoving = false;
	}

	/// <summary>
	/// Tries up to ten getWorldHeight queries, with the first argument running from 1 to 10, and
	/// keeps the first height found. If none succeeds, the position is unchanged.
	/// </summary>
	public void clampToGround() {
		for (int i=0; i < 10; i++) {
			if (MyGameMgr.getInstance().getWorldHeight(i+1f, myTransform.position, 20f, MyGameMgr.layerMaskWorld, out h, out layerHit)) {
				tmpPos = myTransform.position;
				tmpPos.y = h;
				myTransform.position = tmpPos;
				break;
			}
		}
	}
}
