using UnityEngine;

public class AnimateGuiTime : MonoBehaviour {
	
	public AnimationClip clipToPlay;
	
	// Use this for initialization
	void Start () {
		// Only assigns the clip; nothing here plays it.
		GetComponent<Animation>().clip = clipToPlay;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
