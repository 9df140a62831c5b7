/*
 * Produces an EvtCameraLookAtObject step for the object named objLookAtName, with height 1.5 and
 * range 3 by default; the name is not resolved here.
 */
using UnityEngine;

/*
==================
EventCameraLookAtObject
==================
*/
[AddComponentMenu("CutScenes/EventCameraLookAtObject")]
public class EventCameraLookAtObject : CutSceneEventSimple
{
	public string objLookAtName;
	public float height = 1.5f;
	public float range = 3.0f;
	
//  ==================================================
	public EventCameraLookAtObject() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		return EvtCameraLookAtObject.create(this.objLookAtName, this.height, this.range);
	}
};
