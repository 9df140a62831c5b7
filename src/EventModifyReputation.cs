/*
 * Produces an EvtModifyReputation step carrying amount as set; it is a plain int, so negative
 * values pass through unchecked.
 */
using UnityEngine;

/*
==================
EventModifyReputation
==================
*/
[AddComponentMenu("CutScenes/EventModifyReputation")]
public class EventModifyReputation : CutSceneEventSimple
{
	public int amount;
	
//  ==================================================
	public EventModifyReputation() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		return EvtModifyReputation.create(this.amount);
	}
};
