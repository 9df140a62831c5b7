/*
 * Produces an EvtCreatePrefab step that spawns prefab as objCreatedName under tParent, with no
 * animator state.
 */
using UnityEngine;

/*
==================
EventCreatePrefab
==================
*/
[AddComponentMenu("CutScenes/EventCreatePrefab")]
public class EventCreatePrefab : CutSceneEventSimple
{
	public string objCreatedName;
	public GameObject prefab;
	public Transform tPositionAndRotation;
	public Transform tParent;

//  ==================================================
	public EventCreatePrefab() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		// Position and rotation are read from the transform when the step is built, so later moves
		// of that transform do not change the step.
		return EvtCreatePrefab.create(this.objCreatedName, this.prefab,
		    this.tPositionAndRotation.position, this.tPositionAndRotation.rotation, this.tParent, null);
	}
};
