/*
 * Produces an EvtDelay step lasting duration, 5 by default; the built-in scenes queue the same
 * step type with 0.3.
 */
using UnityEngine;

/*
==================
EventDelay
==================
*/
[AddComponentMenu("CutScenes/EventDelay")]
public class EventDelay : CutSceneEventSimple
{
	public float duration = 5.0f;
	
//  ==================================================
	public EventDelay() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		return EvtDelay.create(this.duration);
	}
};
