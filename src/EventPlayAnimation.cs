/*
 * Produces an EvtPlayAnimation step for animName on an assigned object or on an actor found by
 * name. By default it plays on layer 1 at speed 1, once, and waits until it finishes.
 */
using UnityEngine;

/*
==================
EventPlayAnimation
==================
*/
[AddComponentMenu("CutScenes/EventPlayAnimation")]
public class EventPlayAnimation : CutSceneEventSimple
{
	public string animName;
	public string actorNameToAnimate;
	public GameObject objToAnimate;
	public bool useActorModelIfFound = false;
	public bool waitTilFinished = true;
	public int animLayer = 1;
	public float animSpeed = 1;
	public WrapMode animWrapMode = WrapMode.Once;
	
//  ==================================================
	public EventPlayAnimation() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		// An assigned objToAnimate is used first; only when it is null does the name go to the
		// step. Both paths pass the same layer, speed, wrap mode and model flag.
		if (this.objToAnimate == null)
		{
			return EvtPlayAnimation.create(this.animName, this.actorNameToAnimate, this.waitTilFinished, 
			    this.animLayer, this.animSpeed, this.animWrapMode, this.useActorModelIfFound);
		}
		return EvtPlayAnimation.create(this.animName, this.objToAnimate, this.waitTilFinished, 
		    this.animLayer, this.animSpeed, this.animWrapMode, this.useActorModelIfFound);
	}
};
