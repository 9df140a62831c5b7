/*
 * Produces an EvtCreatePrefab step that spawns the Resources prefab named after the main actor's
 * game model, placed at tPositionAndRotation, under tParent and with animatorStateName.
 */
using UnityEngine;

/*
==================
EventCreatePlayerModel
==================
*/
[AddComponentMenu("CutScenes/EventCreatePlayerModel")]
public class EventCreatePlayerModel : CutSceneEventSimple
{
	public string objCreatedName;
	public Transform tPositionAndRotation;
	public Transform tParent;
	public string animatorStateName;

//  ==================================================
	public EventCreatePlayerModel() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		// Loaded when the step is built; a path with no GameObject gives null, and
		// tPositionAndRotation must be set.
		GameObject obj = Resources.Load(GameModel.RESOURCE_BASE + PlayerDataMgr.instance.mainActor.gameModel.name) as GameObject;
		return EvtCreatePrefab.create(this.objCreatedName, obj, 
		    this.tPositionAndRotation.position, this.tPositionAndRotation.rotation, this.tParent, animatorStateName);
	}
};
