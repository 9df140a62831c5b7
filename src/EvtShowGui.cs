using UnityEngine;

/// <summary>
/// Shows the GUI elements with a tag; with hideOthers every other element is hidden.
/// </summary>
public class EvtShowGui : CutSceneEvent {
	protected string guiTag;
	protected bool hideOthers;

	public EvtShowGui() {
	}

	public static EvtShowGui create(string guiTag, bool hideOthers) {
		EvtShowGui evt = (EvtShowGui) ScriptableObject.CreateInstance(typeof(EvtShowGui));
		evt.guiTag = guiTag;
		evt.hideOthers = hideOthers;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		if (hideOthers) {
			SimpleGUI.instance.showOnlyElementsWithTag(guiTag);
		} else {
			SimpleGUI.instance.showElementsWithTag(guiTag);
		}
		setComplete();
	}
}
