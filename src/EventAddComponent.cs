/*
 * Produces an EvtAddComponent step holding the object and component names as strings; no object or
 * type is looked up here.
 */
using UnityEngine;

/*
==================
EventAddComponent
==================
*/
[AddComponentMenu("CutScenes/EventAddComponent")]
public class EventAddComponent : CutSceneEventSimple
{
	public string objName;
	public string compName;

//  ==================================================
	public EventAddComponent() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		return EvtAddComponent.create(this.objName, this.compName);
	}
};
