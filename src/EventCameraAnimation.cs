/*
 * Prepares the main camera to play clip and returns an EvtPlayAnimation step that plays it once by
 * name on layer 0, optionally waiting for it to finish. The clip is registered when the step is
 * built, not when it runs.
 */
using UnityEngine;

/*
==================
EventCameraAnimation
==================
*/
[AddComponentMenu("CutScenes/EventCameraAnimation")]
public class EventCameraAnimation : CutSceneEventSimple
{
	public AnimationClip clip;
	public bool waitForFinish;
	public float clipSpeed = 1;
	
//  ==================================================
	public EventCameraAnimation() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		// Adds an Animation component when none is present; clip must be set, or reading its name
		// throws.
		if (Camera.main.gameObject.GetComponent<Animation>() == null)
		{
			Camera.main.gameObject.AddComponent(typeof(Animation));
		}
		
		Camera.main.gameObject.GetComponent<Animation>().playAutomatically = false;
		Camera.main.gameObject.GetComponent<Animation>().AddClip(this.clip, this.clip.name);
		
		return EvtPlayAnimation.create(this.clip.name, Camera.main.gameObject, this.waitForFinish, 0, this.clipSpeed, WrapMode.Once, false);
	}
};
