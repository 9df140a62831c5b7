/*
 * Cut scene step that hides GUI elements and completes at once. hideAll takes precedence over the
 * tag list, and with no SimpleGUI instance nothing is hidden but the step still completes.
 */
using UnityEngine;

/// <summary>
/// Hides the GUI elements with the given tags, or all of them.
/// </summary>
public class EvtHideGui : CutSceneEvent {
	protected string[] tagsToHide;
	protected bool hideAll;

	public EvtHideGui() {
	}

	public static EvtHideGui create(string[] tagsToHide, bool hideAll) {
		EvtHideGui evt = (EvtHideGui) ScriptableObject.CreateInstance(typeof(EvtHideGui));
		evt.tagsToHide = tagsToHide;
		evt.hideAll = hideAll;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		if (SimpleGUI.instance != null) {
			if (hideAll) {
				SimpleGUI.instance.hideAllElements();
			} else if (tagsToHide != null) {
				foreach (string guiTag in tagsToHide) {
					// Null or invalid tags in the list are skipped.
					if (Util.isValid(guiTag)) {
						SimpleGUI.instance.hideElementsWithTag(guiTag);
					}
				}
			}
		}
		setComplete();
	}
}
