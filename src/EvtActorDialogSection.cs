using UnityEngine;

/// <summary>
/// One spoken section of a dialog: the speaker's name and line on the cut scene text panel, with
/// its voice clip. The first section of a dialog can place the camera on the speaker. A tap goes on
/// to the next section.
/// </summary>
public class EvtActorDialogSection : EvtShowText {
	public static float CAMERA_HEIGHT = 1.5f;
	public static float CAMERA_RANGE = 3.0f;

	protected GameActor actor;
	protected DialogSection section;
	protected bool autoPositionCamera;

	public EvtActorDialogSection() {
	}

	public static EvtActorDialogSection create(GameActor actor, DialogSection section, bool autoPositionCamera) {
		EvtActorDialogSection evt = (EvtActorDialogSection) ScriptableObject.CreateInstance(typeof(EvtActorDialogSection));
		evt.actor = actor;
		evt.section = section;
		evt.autoPositionCamera = autoPositionCamera;
		evt.allowContinue = true;
		return evt;
	}

	/// <summary>
	/// An NPC's name from its definition, else the actor's own (the player's chosen name).
	/// </summary>
	public static string getSpeakerName(GameActor actor) {
		if (actor == null) {
			return string.Empty;
		}
		GameActorNpc npc = actor as GameActorNpc;
		if (npc != null && npc.getNpcDef() != null) {
			return npc.getNpcDef().name;
		}
		return actor.name;
	}

	/// <summary>
	/// An NPC turns to the player as it speaks; the camera, if asked, looks at the speaker.
	/// </summary>
	public static void faceSpeaker(GameActor actor, bool positionCamera) {
		if (actor == null) {
			return;
		}
		GameActor player = PlayerInterface.instance == null ? null : PlayerInterface.instance.currentActor;
		if (player != null && player != actor) {
			actor.facePos(player.myTransform.position);
		}
		if (positionCamera) {
			EvtCameraLookAtObject.lookAt(actor.transform, CAMERA_HEIGHT, CAMERA_RANGE);
		}
	}

	public override void onActivate(CutScene cs) {
		title = getSpeakerName(actor);
		txt = section.getText();
		if (Util.isValid(section.voiceClipName)) {
			audioClip = DialogDefMgr.getClip(section.voiceClipName);
		}
		faceSpeaker(actor, autoPositionCamera);
		base.onActivate(cs);
	}
}
