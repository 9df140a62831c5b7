/*
 * Produces one EvtDestroyWorldTarget step covering the whole targetsToDestroy array, all with the
 * single damageType.
 */
using UnityEngine;

/*
==================
EventDestroyWorldTarget
==================
*/
[AddComponentMenu("CutScenes/EventDestroyWorldTarget")]
public class EventDestroyWorldTarget : CutSceneEventSimple
{
	public WorldTarget[] targetsToDestroy;
	public GameEventMgr.DamageType damageType;
	
//  ==================================================
	public EventDestroyWorldTarget() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		return EvtDestroyWorldTarget.create(this.targetsToDestroy, this.damageType);
	}
};
