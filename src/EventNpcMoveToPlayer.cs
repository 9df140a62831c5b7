/*
 * Produces an EvtNpcMoveToPlayer step for the NPC named npcName, with range, wait flag and speed
 * factor; each of these starts at zero or false unless set.
 */
using UnityEngine;

/*
==================
EventNpcMoveToPlayer
==================
*/
[AddComponentMenu("CutScenes/EventNpcMoveToPlayer")]
public class EventNpcMoveToPlayer : CutSceneEventSimple
{
	public string npcName;
	public float range; 
	public bool waitTilComplete;
	public float speedFactor;
	
//  ==================================================
	public EventNpcMoveToPlayer() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		return EvtNpcMoveToPlayer.create(this.npcName, this.range, this.waitTilComplete, this.speedFactor);
	}
};
