/*
 * Creates a step of any CutSceneEvent subclass from evtTypeName; nothing is configured afterwards,
 * so it keeps its default field values.
 */
using UnityEngine;

/*
==================
EventCreateByName
==================
*/
[AddComponentMenu("CutScenes/EventCreateByName")]
public class EventCreateByName : CutSceneEventSimple
{
	public string evtTypeName;

//  ==================================================
	public EventCreateByName() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		return CutSceneEvent.fromTypeName(this.evtTypeName);
	}
};
