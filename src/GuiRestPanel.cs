using UnityEngine;

/// <summary>
/// Rest panel of a bed: the player chooses how many hours to rest, then the game clock passes
/// that many hours at once; the game ticks of those hours regenerate health and mana as usual.
/// </summary>
public class GuiRestPanel : SimpleEventHandler {

	/// <summary>
	/// Set in Awake; the last panel to wake is the one beds use.
	/// </summary>
	public static GuiRestPanel instance;

	public SimpleText txtHours;
	public SimpleText txtTime;
	public int maxHours = 24;

	protected Bed targetBed;
	protected int hours = 1;

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// Called by a bed before it shows the panel; the choice starts again at one hour.
	/// </summary>
	public void setTargetBed(Bed bed) {
		targetBed = bed;
		hours = 1;
		refreshText();
	}

	protected void refreshText() {
		txtHours.setText("Rest for " + hours + (hours == 1 ? " hour" : " hours"));
		txtTime.setText(MyGameMgr.getTimeDesc(MyGameMgr.gameTick));
	}

	public override void onEvent(SimpleGUIElement elem) {
		if (elem.elemData1 == "AddHour") {
			if (hours < maxHours) {
				hours++;
			}
			refreshText();
		} else if (elem.elemData1 == "SubtractHour") {
			if (hours > 1) {
				hours--;
			}
			refreshText();
		} else if (elem.elemData1 == "Rest") {
			rest();
		} else if (elem.elemData1 == "Cancel") {
			close();
		}
	}

	protected void rest() {
		// A bed that is gone (scene change) can no longer be rested in.
		if (targetBed == null) {
			close();
			return;
		}
		int restHours = hours;
		MyGameMgr.getInstance().wait(restHours);
		close();
		MyGameMgr.getInstance().showMessage("You rested " + restHours + (restHours == 1 ? " hour" : " hours") + ". " + MyGameMgr.getTimeDesc(MyGameMgr.gameTick));
	}

	protected void close() {
		targetBed = null;
		SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);
	}
}
