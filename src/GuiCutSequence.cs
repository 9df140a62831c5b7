using UnityEngine;

/// <summary>
/// The cut scene text panel: a title (the speaker) and a line of text over the scene, shown with the
/// elements tagged CutScene.TAG_GUI_CUT_SEQUENCE. Its buttons (a full-screen one to tap anywhere,
/// optionally one with elemData1 "Skip") send their events here: a tap continues the running scene,
/// Skip skips it.
/// </summary>
public class GuiCutSequence : SimpleEventHandler
{
	/// <summary>
	/// Set in Awake.
	/// </summary>
	public static GuiCutSequence instance;

	public SimpleText txtTitle;
	public SimpleText txtMain;

	private void Awake()
	{
		instance = this;
	}

	public void showText(string title, string txt)
	{
		txtTitle.setText(title);
		txtMain.setText(txt);
	}

	public void hideText()
	{
		showText(string.Empty, string.Empty);
	}

	public override void onEvent(SimpleGUIElement elem)
	{
		if (CutScene.currentCutScene == null)
		{
			return;
		}
		if (elem != null && elem.elemData1 == "Skip")
		{
			CutScene.currentCutScene.skipCutScene();
		}
		else
		{
			CutScene.currentCutScene.continueCutScene();
		}
	}
}
