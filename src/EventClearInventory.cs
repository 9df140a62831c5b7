/*
 * Produces an EvtClearInventory step; the component holds no settings, so every call yields an
 * equivalent step.
 */
using UnityEngine;

/*
==================
EventClearInventory
==================
*/
[AddComponentMenu("CutScenes/EventClearInventory")]
public class EventClearInventory : CutSceneEventSimple
{
//  ==================================================
	public EventClearInventory() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		return EvtClearInventory.create();
	}
};
