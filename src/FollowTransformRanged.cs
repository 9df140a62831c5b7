/*
 * Trails a point distanceForward ahead of the target and eases toward it only when farther than a
 * threshold that changes while moving.
 */
using UnityEngine;

public class FollowTransformRanged : MonoBehaviour {
	public Transform tFollow;
	public float distanceForward = 2;
	public float range = 2;
	public float speed = 5;
	
	protected Transform myTransform;
	protected Vector3 dir;
	protected float targetRange;
	
	void Start() {
		myTransform = transform;
		if(tFollow!=null) {
			myTransform.position = targetPos;
		}
		
		targetRange = range;
	}
	
	protected Vector3 targetPos {
		get { 
			if(tFollow==null) {
				return myTransform.position;
			}
			return tFollow.position + tFollow.forward*distanceForward; 
		}
	}
	
	void Update () {		
		// Destroy takes effect after the frame, so the rest of Update still runs, with targetPos
		// falling back to this object's own position.
		if(tFollow==null) {
			Destroy(gameObject);
		}		
		
		// Movement starts beyond range and then continues until within range-1: with range 2 it
		// starts past 2 and stops inside 1.
		if(Vector3.Distance(myTransform.position,targetPos) > targetRange) {
			targetRange = range-1;
			dir = (targetPos - myTransform.position);
			myTransform.position = Vector3.Lerp(myTransform.position,targetPos,Time.deltaTime*speed);
		} else {
			targetRange = range;
		}
	}

}
