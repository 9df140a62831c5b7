/*
 * Plays footstep clips in turn each time onFootstep is called, through an AudioSource on a child
 * object that Start creates.
 */
using UnityEngine;

public class Footstep : MonoBehaviour {
	public bool ignoreFootsteps;
	public AudioClip[] clipsFootstep;
	protected int nextFootstepIndex;
	
	protected AudioSource audioFootstep;

	// Use this for initialization
	void Start () {
			// The child sits at zero local offset so the sound comes from this object's position.
			GameObject footsteps = new GameObject("Footsteps");
			footsteps.transform.parent = this.transform;
			footsteps.transform.localPosition = Vector3.zero;
			footsteps.transform.localRotation = Quaternion.identity;
			this.audioFootstep = footsteps.AddComponent<AudioSource>();
			this.audioFootstep.rolloffMode = AudioRolloffMode.Logarithmic;
			this.audioFootstep.maxDistance = 500;
			this.audioFootstep.volume = 1;
			this.audioFootstep.spatialBlend = 0.8f;
			this.audioFootstep.playOnAwake = false;
	}
	
	void onFootstep() {
		if(ignoreFootsteps) {
			return;
		}
		// The index wraps back to 0 at the end, so three clips play 0, 1, 2, 0 and so on.
		if(this.nextFootstepIndex >= clipsFootstep.Length) {
			nextFootstepIndex=0;
		}
		this.audioFootstep.clip = clipsFootstep[this.nextFootstepIndex];
		this.nextFootstepIndex++;
		this.audioFootstep.Play();
	}
}
