/*
 * Produces an EvtNpcAttack step for npcName, passed together with nameIsTag, which is false by
 * default.
 */
using UnityEngine;

/*
==================
EventNpcAttack
==================
*/
[AddComponentMenu("CutScenes/EventNpcAttack")]
public class EventNpcAttack : CutSceneEventSimple
{
	public string npcName;
	public bool nameIsTag = false;

//  ==================================================
	public EventNpcAttack() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
	    return EvtNpcAttack.create(this.npcName, this.nameIsTag);
	}
};
