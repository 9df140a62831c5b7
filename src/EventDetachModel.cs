/*
 * Produces an EvtDetachModel step for the tObject transform; unlike EventAttachModel, it names no
 * actor or mount point.
 */
using UnityEngine;

/*
==================
EventDetachModel
==================
*/
[AddComponentMenu("CutScenes/EventDetachModel")]
public class EventDetachModel : CutSceneEventSimple
{
	public Transform tObject;
	
//  ==================================================
	public EventDetachModel() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		return EvtDetachModel.create(this.tObject);
	}
};
