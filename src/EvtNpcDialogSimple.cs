using UnityEngine;

/// <summary>
/// One line said by an actor found by name, shown like a dialog section, for forceDuration seconds
/// when that is positive, else as long as the text or voice needs. A tap goes on.
/// </summary>
public class EvtNpcDialogSimple : EvtShowText {
	protected string npcName;
	protected string voiceClipName;
	protected string emoteGroup;

	public EvtNpcDialogSimple() {
	}

	public static EvtNpcDialogSimple create(string txt, string npcName, string voiceClipName, float forceDuration, string emoteGroup) {
		EvtNpcDialogSimple evt = (EvtNpcDialogSimple) ScriptableObject.CreateInstance(typeof(EvtNpcDialogSimple));
		evt.txt = txt;
		evt.npcName = npcName;
		evt.voiceClipName = voiceClipName;
		evt.duration = forceDuration > 0 ? forceDuration : 0;
		evt.emoteGroup = emoteGroup;
		evt.allowContinue = true;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		GameActor actor = null;
		if (Util.isValid(npcName)) {
			GameObject go = GameObject.Find(npcName);
			if (go != null) {
				actor = go.GetComponent<GameActor>();
			}
		}
		if (actor != null) {
			title = EvtActorDialogSection.getSpeakerName(actor);
			EvtActorDialogSection.faceSpeaker(actor, false);
		} else {
			title = npcName;
		}
		if (Util.isValid(voiceClipName)) {
			audioClip = DialogDefMgr.getClip(voiceClipName);
		}
		base.onActivate(cs);
	}
}
