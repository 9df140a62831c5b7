/*
 * Produces an EvtFade step of duration (2 by default), optionally waiting its full length, with
 * camPosName passed through unchanged.
 */
using UnityEngine;

/*
==================
EventFade
==================
*/
[AddComponentMenu("CutScenes/EventFade")]
public class EventFade : CutSceneEventSimple
{
	public float duration = 2.0f;
	public bool waitForFullDuration;
	public string camPosName;
	
//  ==================================================
	public EventFade() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		return EvtFade.create(this.duration, this.waitForFullDuration, this.camPosName);
	}
};
