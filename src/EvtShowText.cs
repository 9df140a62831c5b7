using UnityEngine;

/// <summary>
/// Shows a line of text, with a title, on the cut scene text panel for a time, playing its voice
/// clip (the one for the player's kind when there are several). With allowContinue a tap cuts the
/// line short.
/// </summary>
public class EvtShowText : CutSceneEvent {
	/// <summary>
	/// A line with no duration of its own stays this long per character, and at least
	/// MIN_DURATION.
	/// </summary>
	public static float SECONDS_PER_CHAR = 0.06f;
	public static float MIN_DURATION = 2.0f;

	public bool allowContinue = false;

	protected string title;
	protected string txt;
	protected float duration;
	protected AudioClip audioClip;
	protected AudioClip audioClipFemale;
	protected AudioClip audioClipTroll;
	protected TextInfo.TextInfoAlign align = TextInfo.TextInfoAlign.CENTER;
	protected float timeStart;
	protected AudioSource audioSource;

	public EvtShowText() {
	}

	public static EvtShowText create(string title, string txt, float duration) {
		return create(title, txt, duration, null, null, null, TextInfo.TextInfoAlign.CENTER);
	}

	public static EvtShowText create(string title, string txt, float duration, AudioClip audioClip, AudioClip audioClipFemale, AudioClip audioClipTroll, TextInfo.TextInfoAlign align) {
		EvtShowText evt = (EvtShowText) ScriptableObject.CreateInstance(typeof(EvtShowText));
		evt.title = title;
		evt.txt = txt;
		evt.duration = duration;
		evt.audioClip = audioClip;
		evt.audioClipFemale = audioClipFemale;
		evt.audioClipTroll = audioClipTroll;
		evt.align = align;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		timeStart = Time.time;
		if (duration <= 0) {
			duration = Mathf.Max(MIN_DURATION, (txt == null ? 0 : txt.Length) * SECONDS_PER_CHAR);
		}
		SimpleGUI.instance.showElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);
		GuiCutSequence.instance.txtMain.setTextAlignment(convertAlign(align));
		GuiCutSequence.instance.showText(title, txt);
		AudioClip clip = chooseClip();
		if (clip != null) {
			playClip(clip);
			// The line lasts at least as long as its voice.
			duration = Mathf.Max(duration, clip.length);
		}
	}

	public override void onUpdate(CutScene cs) {
		if (Time.time - timeStart >= duration) {
			setComplete();
		}
	}

	public override void onContinue(CutScene cs) {
		if (allowContinue) {
			setComplete();
		}
	}

	public override void onDeactivate(CutScene cs) {
		GuiCutSequence.instance.hideText();
		SimpleGUI.instance.hideElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);
		if (audioSource != null) {
			audioSource.Stop();
		}
	}

	protected AudioClip chooseClip() {
		GameActor actor = PlayerDataMgr.instance.mainActor;
		if (audioClipTroll != null && actor.isTroll()) {
			return audioClipTroll;
		}
		if (audioClipFemale != null && !actor.isMale()) {
			return audioClipFemale;
		}
		return audioClip;
	}

	/// <summary>
	/// Plays through an AudioSource on the main camera, added the first time.
	/// </summary>
	protected void playClip(AudioClip clip) {
		if (Camera.main == null) {
			return;
		}
		audioSource = Camera.main.GetComponent<AudioSource>();
		if (audioSource == null) {
			audioSource = Camera.main.gameObject.AddComponent<AudioSource>();
		}
		audioSource.clip = clip;
		audioSource.Play();
	}

	public static TextAlignment convertAlign(TextInfo.TextInfoAlign align) {
		if (align == TextInfo.TextInfoAlign.LEFT) {
			return TextAlignment.Left;
		}
		if (align == TextInfo.TextInfoAlign.RIGHT) {
			return TextAlignment.Right;
		}
		return TextAlignment.Center;
	}
}
