/*
 * Produces an EvtCrossFade step to stateName after delay, aimed either at an assigned object or at
 * an actor found by name.
 */
using UnityEngine;

/*
==================
EventCrossFade
==================
*/
[AddComponentMenu("CutScenes/EventCrossFade")]
public class EventCrossFade : CutSceneEventSimple
{
	public string stateName;
	public float delay;
	public string actorNameToAnimate;
	public GameObject objToAnimate;
	public bool useGameModelIfFound = true;

//  ==================================================
	public EventCrossFade() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		// An assigned objToAnimate takes priority; only when it is null is actorNameToAnimate
		// handed to the step.
		if (this.objToAnimate == null)
		{
			return EvtCrossFade.create(this.stateName, this.actorNameToAnimate, this.useGameModelIfFound, this.delay);
		}
		return EvtCrossFade.create(this.stateName, this.objToAnimate, this.useGameModelIfFound, this.delay);
	}
};
