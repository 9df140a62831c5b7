/*
 * Scales the object from the local scale it had at Awake to targetScale over time seconds, and
 * replays each time the component is enabled. OnEnable snaps the scale back and starts a coroutine
 * that waits delay, plays any attached AudioSource, then lerps once per frame.
 */
using UnityEngine;
using System.Collections;

public class AnimateScale : MonoBehaviour {
	public float delay;
	public Vector3 targetScale;
	public float time; // in seconds
	private Transform myTransform;
	protected Vector3 startScale;
	
   private void Awake () 
   { 
	   startScale = transform.localScale;
       myTransform = this.transform; // cache transform for performance
   } 
   
   private void Start() {
		print("on start animate scale");
	}
	
   private void OnEnable() 
   { 
   		print("on enable animate scale");
   		transform.localScale = startScale;
       StartCoroutine(doAnimateScale()); 
   }
   
   private IEnumerator doAnimateScale()
   {
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		}
	   
		if (GetComponent<AudioSource>() != null) {
			GetComponent<AudioSource>().Play();
		}

		bool done = false;
		float timeElapsed = 0;
		while (!done) {
			timeElapsed += Time.deltaTime;
			// With time 0.5, after 0.25 s t is 0.5, so the scale is halfway; clamping at 1 makes
			// the last frame land exactly on targetScale.
			float t = timeElapsed / time;
			if (t >= 1) {
				t = 1;
				done = true;
			}
	       myTransform.localScale = Vector3.Lerp(startScale, targetScale, t); // scale the transform
	       yield return null;
		}
   }
}
