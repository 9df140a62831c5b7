/*
 * Shakes an object around the position it had at Start, over numPulses + 1 pulses, and then
 * removes the component. With the defaults, that is 4 pulses of 1 second each. Within each pulse
 * the strength falls linearly to zero. A new random target is eased toward every frame.
 */
using UnityEngine;

public class TransformShaker : MonoBehaviour {

	public int numPulses = 3;
	public float pulseDuration = 1f;
	public float pulsePower = 0.05f;
	
	protected int currentPulse = 0;
	protected float timeElapsed;
	protected float currentPower;
	protected float timeNextInterval;
	protected float updateInterval;
	
	protected Vector3 startPos;
	protected Transform myTransform;
	protected Vector3 targetPos;
	protected bool useCurrentPos = false;
	
	// Use this for initialization
	void Start () {
		myTransform = transform;
		startPos = myTransform.position;
		targetPos = startPos;
		
		reset();
	}
	
	protected void reset() {
		timeElapsed = 0f;
		currentPower = pulsePower;
		timeNextInterval = 0f;
	}
	
	void LateUpdate() {
		// Destroy(this) removes only this component and leaves the object wherever the last easing
		// put it.
		if (currentPulse > numPulses) {
			GameObject.Destroy(this);
			return;
		}
		
		// updateInterval is never assigned here, so it stays 0 and a new target is picked every
		// frame.
		if (Time.time > timeNextInterval) {
			updatePulse();
			timeNextInterval = Time.time + updateInterval;
		}
		
		timeElapsed += Time.deltaTime;
		if (timeElapsed >= pulseDuration) {
			reset();
			currentPulse++;
		}
		
		myTransform.position = Vector3.Lerp(myTransform.position, targetPos, Time.deltaTime * 10f);
	}
				 
	protected void updatePulse() {
		// Halfway through a pulse, with the default power of 0.05, this gives 0.025.
		var fraction = 1f-(timeElapsed/pulseDuration);
		currentPower = pulsePower*fraction;
		
		var randomDelta = Random.insideUnitSphere * currentPower;
		
		// When useCurrentPos is set, offsets build up from the current position instead of staying
		// around startPos.
		if (useCurrentPos) {
			targetPos = myTransform.position + randomDelta;
		}else{
			targetPos = startPos + randomDelta;
		}
	}
}
