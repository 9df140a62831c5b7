/*
 * Produces an EvtNpcDialogSimple step from literal text, an NPC name, a voice clip name, a forced
 * duration and an emote group. forceDuration is -1 and emoteGroup is GameModel's default emote
 * group unless set; all values pass unchanged.
 */
using UnityEngine;

/*
==================
EventNpcDialogSimple
==================
*/
[AddComponentMenu("CutScenes/EventNpcDialogSimple")]
public class EventNpcDialogSimple : CutSceneEventSimple
{
	public string txt;
	public string npcName;
	public string voiceClipName;
	public float forceDuration = -1;
	public string emoteGroup = GameModel.ANIM_GROUP_EMOTE_DEFAULT;

//  ==================================================
	public EventNpcDialogSimple() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		return EvtNpcDialogSimple.create(this.txt, this.npcName, this.voiceClipName, this.forceDuration, this.emoteGroup);
	}
};
