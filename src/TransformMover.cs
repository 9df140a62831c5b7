/*
 * Moves an object along a fixed horizontal heading toward one target point over several frames,
 * playing legacy Animation clips. configure reuses or adds the component, copies its settings and
 * starts a move after a 2 second wait. The doMove coroutine runs in phases: a wait in which the
 * object sinks toward ground height, an optional turn to face the target, a walk that slows near
 * the end, and then the idle clip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TransformMover : MonoBehaviour {
	public bool faceDirFirst = false;
	public float speed;
	public string animTurn;
	public string animMove;
	public string animIdle;
	
	protected Transform myTransform;
	
	/// <summary>
	/// Scratch values shared by doMove and clampToGround, overwritten on each use.
	/// </summary>
	float h;
	Vector3 tmpPos;
	
	public static void configure(GameObject obj, Vector3 pos, float speed, bool faceDirFirst, string animTurn, string animMove, string animIdle) {
		TransformMover mover = obj.GetComponent<TransformMover>();
		if (mover == null) {
			mover = obj.AddComponent<TransformMover>();
		}
		mover.speed = speed;
		mover.faceDirFirst = faceDirFirst;
		mover.animTurn = animTurn;
		mover.animMove = animMove;
		mover.animIdle = animIdle;
		mover.startMove(pos, 2f);
	}
	
	void Awake() {
		myTransform = transform;
	}
	
	void Start () {
	}
	
	public void startMove(Vector3 pos, float delay) {
		StartCoroutine(doMove(pos, delay));
	}

	IEnumerator doMove(Vector3 pos, float delay) {
		// The heading is taken once here, so the walk never re-aims at the target.
		Vector3 dir = (pos - myTransform.position);
		dir.y = 0f;
		dir.Normalize();
		
		bool done = false;
		
		if (delay > 0f) {
			float timeElapsed = 0f;
			while (!done) {
				if (MyGameMgr.getInstance().getWorldHeight(myTransform.position, out h)) {
					tmpPos = myTransform.position;
					if (tmpPos.y > h) {
						// Sinks at 10 units per second while above the reported ground height.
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
		
		done = false;
		
		if (faceDirFirst) {
			if (Util.isValid(animTurn)) {
				// Layer 1 with looping keeps the clip playing over base-layer clips while
				// CrossFade is repeated each frame.
				GetComponent<Animation>()[animTurn].layer = 1;
				GetComponent<Animation>()[animTurn].wrapMode = WrapMode.Loop;
			}
			while (!done) {
				// A dot product of 0.99 means within about 8 degrees of the heading.
				if (Vector3.Dot(myTransform.forward, dir) >= 0.99f) {
					done = true;
				} else {
					myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * 8f);
					
					if (Util.isValid(animTurn)) {
						GetComponent<Animation>().CrossFade(animTurn);
					}
				}
				
				yield return null;
			}
		}
		
		if (Util.isValid(animMove)) {
			GetComponent<Animation>()[animMove].layer = 1;
			GetComponent<Animation>()[animMove].wrapMode = WrapMode.Loop;
		}
		done = false;
		
		while (!done) {
			tmpPos = myTransform.position;
			tmpPos.y = pos.y;
			
			// Distance ignores height because tmpPos.y copies pos.y. Beyond 1 unit the object
			// moves at full speed and is snapped to the ground. From 0.3 to 1 unit, speed scales
			// with distance: 0.5 away at speed 4 gives 2 units per second. Under 0.3 the walk
			// ends.
			if (Vector3.Distance(pos, tmpPos) > 1f) {
				myTransform.position += dir * speed * Time.deltaTime;
				clampToGround();
				
				if (Util.isValid(animMove)) {
					GetComponent<Animation>().CrossFade(animMove);
				}
			
			}else if (Vector3.Distance(pos, tmpPos) > 0.3f) {
				myTransform.position += dir  * (Vector3.Distance(pos, tmpPos) * speed * Time.deltaTime);

				if (Util.isValid(animMove)) {
					GetComponent<Animation>().CrossFade(animMove);
				}
			}else{
				done = true;
			}
			yield return null;
		}
		
		if (Util.isValid(animIdle)) {
			GetComponent<Animation>().CrossFade(animIdle);
		}
	}
	
	protected void clampToGround() {
		if (MyGameMgr.getInstance().getWorldHeight(myTransform.position, out h)) {
			tmpPos = myTransform.position;
			tmpPos.y = h;
			myTransform.position = tmpPos;
		}
	}
}
