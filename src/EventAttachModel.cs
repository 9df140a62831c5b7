using UnityEngine;

/*
==================
EventAttachModel
==================
*/
[AddComponentMenu("CutScenes/EventAttachModel")]
public class EventAttachModel : CutSceneEventSimple
{
	public Transform tObject;
	public string actorName;
	public GameModel.MountPointID mountPoint = GameModel.MountPointID.Primary;
	
//  ==================================================
	public EventAttachModel() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		// A named actor is found with GameObject.Find, which sees only active objects; a missing
		// name leaves obj null and nothing is attached. An empty name uses the main player actor.
		if (Util.isValid(this.actorName))
		{
			GameObject obj = GameObject.Find(this.actorName);
			GameActor actor = obj != null ? obj.GetComponent<GameActor>() : null;
			return EvtAttachModel.create(actor, this.tObject, this.mountPoint);
		}
		
		return EvtAttachModel.create(PlayerDataMgr.instance.mainActor, this.tObject, this.mountPoint);
	}
};
