/*
 * Produces an EvtCreateAnimation step that moves one object toward objDestination over duration (2
 * by default), auto-playing by default.
 */
using UnityEngine;

/*
==================
EventCreateAnimation
==================
*/
[AddComponentMenu("CutScenes/EventCreateAnimation")]
public class EventCreateAnimation : CutSceneEventSimple
{
	public string animName;
	public float duration = 2.0f;
	public string objNameToAnimate;
	public GameObject objDestination;
	public bool autoPlay = true;
	
//  ==================================================
	public EventCreateAnimation() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		// The object is found by name when the step is built, so it must be active then; otherwise
		// null is passed.
		return EvtCreateAnimation.create(this.animName, this.duration, GameObject.Find(this.objNameToAnimate), 
		    this.objDestination, this.autoPlay);
	}
};
