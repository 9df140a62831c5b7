using UnityEngine;

/*
==================
EventPlayAnimatorState
==================
*/
[AddComponentMenu("CutScenes/EventPlayAnimatorState")]
public class EventPlayAnimatorState : CutSceneEventSimple
{
	public string animName;
	public string actorNameToAnimate;
	public SpawnNpc spawnNpcLink;
	
//  ==================================================
	public EventPlayAnimatorState() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		// Order: actor name, then spawnNpcLink, then the main player actor. GameObject.Find sees
		// only active objects; a name that finds nothing gives a step that animates nothing.
		if (Util.isValid(this.actorNameToAnimate))
		{
			GameObject obj = GameObject.Find(this.actorNameToAnimate);
			GameActor actor = obj != null ? obj.GetComponent<GameActor>() : null;
			if (actor != null)
			{
				return EvtPlayAnimatorState.create(actor, this.animName);
			}
			// An object without a GameActor is animated as a plain object.
			return EvtPlayAnimatorState.create(obj, this.animName);
		}
		else if (this.spawnNpcLink != null)
		{
		    return EvtPlayAnimatorState.create(this.spawnNpcLink.gameObject, this.animName);
		}
		
		return EvtPlayAnimatorState.create(PlayerDataMgr.instance.mainActor, this.animName);
	}
};
