using UnityEngine;

/// <summary>
/// Shows a dialog's options on the option panel and waits until the player picks one (or presses
/// Bye or another panel button that ends the options).
/// </summary>
public class EvtDialogOptions : CutSceneEvent {
	protected DialogDef def;

	public EvtDialogOptions() {
	}

	public static EvtDialogOptions create(DialogDef def) {
		EvtDialogOptions evt = (EvtDialogOptions) ScriptableObject.CreateInstance(typeof(EvtDialogOptions));
		evt.def = def;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		if (def == null) {
			setComplete();
			return;
		}
		GuiDialogOptionPanel.instance.setCurrentDialogDef(def);
		// Showing the panel lays out the options (the panel refreshes as its container shows); a
		// panel still shown is refreshed here.
		SimpleGUIContainer container = GuiDialogOptionPanel.instance.GetComponent<SimpleGUIContainer>();
		if (container != null && container.isEnabled) {
			GuiDialogOptionPanel.instance.refreshContents();
		}
		SimpleGUI.instance.showElementsWithTag(MyGameMgr.TAG_GUI_DIALOG_OPTIONS);
	}

	public override void onUpdate(CutScene cs) {
		if (GuiDialogOptionPanel.instance.isDone) {
			setComplete();
		}
	}

	public override void onDeactivate(CutScene cs) {
		SimpleGUI.instance.hideElementsWithTag(MyGameMgr.TAG_GUI_DIALOG_OPTIONS);
	}
}
