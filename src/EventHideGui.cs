/*
 * Produces an EvtHideGui step with tagsToHide and hideAll (true by default); CutSceneDialog queues
 * the same step type among its final steps.
 */
using UnityEngine;

/*
==================
EventHideGui
==================
*/
[AddComponentMenu("CutScenes/EventHideGui")]
public class EventHideGui : CutSceneEventSimple
{
	public string[] tagsToHide;
	public bool hideAll = true;
	
//  ==================================================
	public EventHideGui() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		return EvtHideGui.create(this.tagsToHide, this.hideAll);
	}
};
