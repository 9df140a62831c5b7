/*
 * Produces an EvtNpcDialog step from an NPC name and a dialog id, with camera auto-positioning on
 * by default; CutSceneDialog builds this step type from an actor instead.
 */
using UnityEngine;

/*
==================
EventNpcDialog
==================
*/
[AddComponentMenu("CutScenes/EventNpcDialog")]
public class EventNpcDialog : CutSceneEventSimple
{
	public string npcName;
	public string dialogId;
	public bool autoPositionCamera = true;

//  ==================================================
	public EventNpcDialog() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		return EvtNpcDialog.create(this.npcName, this.dialogId, this.autoPositionCamera);
	}
};
