/*
 * Produces an EvtNpcState step for npcName with nameIsTag, setting stateId (GUARD by default) with
 * optional stateData; processImmediately is false by default.
 */
using UnityEngine;

/*
==================
EventNpcState
==================
*/
[AddComponentMenu("CutScenes/EventNpcState")]
public class EventNpcState : CutSceneEventSimple
{
	public string npcName;
	public bool nameIsTag = false;
	public bool processImmediately = false;
	public ActorState.StateId stateId = ActorState.StateId.GUARD;
	public ActorStateDataSimple stateData;

//  ==================================================
	public EventNpcState() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
	    return EvtNpcState.create(this.npcName, this.nameIsTag, this.processImmediately, this.stateId, this.stateData);
	}
};
