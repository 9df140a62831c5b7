/*
 * Keeps this object at the target's position plus a fixed offset, from Start and then every frame,
 * and does nothing while there is no target.
 */
using UnityEngine;

public class FollowTransformPos : MonoBehaviour {
	public Transform tFollow;
	public Vector3 offset;
	
	protected Transform myTransform;
	
	void Start() {
		myTransform = transform;
		if(tFollow!=null) {
			myTransform.position = tFollow.position + offset;
		}
	}
	
	void Update () {		
		if(tFollow==null) {
			return;
		}
		
		
		myTransform.position = tFollow.position + offset;
		
	}
}
