/*
 * Produces a parameterless EvtCameraModeRestore step, the same step type CutSceneSimple and
 * CutSceneDialog queue among their final steps.
 */
using UnityEngine;

/*
==================
EventCameraModeRestore
==================
*/
[AddComponentMenu("CutScenes/EventCameraModeRestore")]
public class EventCameraModeRestore : CutSceneEventSimple
{
//  ==================================================
	public EventCameraModeRestore() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		return EvtCameraModeRestore.create();
	}
};
