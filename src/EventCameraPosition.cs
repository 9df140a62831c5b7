/*
 * Produces an EvtCameraPosition step from a position object's name, with tPositionFallback passed
 * alongside; neither is looked up here.
 */
using UnityEngine;

/*
==================
EventCameraPosition
==================
*/
[AddComponentMenu("CutScenes/EventCameraPosition")]
public class EventCameraPosition : CutSceneEventSimple
{
	public string objPositionName;
	public Transform tPositionFallback;
	
//  ==================================================
	public EventCameraPosition() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		return EvtCameraPosition.create(this.objPositionName, this.tPositionFallback);
	}
};
