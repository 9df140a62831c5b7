/*
 * Produces an EvtCameraMode step for mode, Free by default; the value is read when createEvent
 * runs.
 */
using UnityEngine;

/*
==================
EventCameraMode
==================
*/
[AddComponentMenu("CutScenes/EventCameraMode")]
public class EventCameraMode : CutSceneEventSimple
{
	public CameraMgr.Mode mode = CameraMgr.Mode.Free;
	
//  ==================================================
	public EventCameraMode() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		return EvtCameraMode.create(this.mode);
	}
};
