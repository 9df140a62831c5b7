using UnityEngine;

/// <summary>
/// Shows the text of a book, one page at a time. A book's text is the journal entry with the book
/// item's id.
/// </summary>
public class GuiReadPanel : SimpleEventHandler {

	/// <summary>
	/// Set in Awake; the last panel to wake is the one the inventory uses.
	/// </summary>
	public static GuiReadPanel instance;

	public SimpleText txtPage;
	public SimpleText txtPageNumber;

	protected JournalEntryDef entryDef;
	protected int pageIndex = 0;

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// Opens the entry at its first page. An unknown id shows an empty page.
	/// </summary>
	public void setJournalEntryId(string id) {
		entryDef = JournalEntryDefMgr.getJournalEntryDef(id);
		pageIndex = 0;
		showPage();
	}

	protected int getPageCount() {
		if (entryDef == null) {
			return 0;
		}
		return entryDef.listPages.Count;
	}

	protected void showPage() {
		int count = getPageCount();
		if (count == 0) {
			txtPage.setText(string.Empty);
			txtPageNumber.setText(string.Empty);
			return;
		}
		string s = entryDef.listPages[pageIndex].getText();
		txtPage.setText(s == null ? string.Empty : s);
		txtPageNumber.setText((pageIndex + 1) + " / " + count);
	}

	public override void onEvent(SimpleGUIElement elem) {
		if (elem.elemData1 == "NextPage") {
			// The last page stays open; there is no wrap to the first.
			if (pageIndex < getPageCount() - 1) {
				pageIndex++;
				showPage();
			}
		} else if (elem.elemData1 == "PrevPage") {
			if (pageIndex > 0) {
				pageIndex--;
				showPage();
			}
		} else if (elem.elemData1 == "Close") {
			// Back to play, resuming it if the menu paused it.
			SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);
			if (GameMgr.instance.isGamePaused()) {
				GameMgr.instance.unpauseGame();
			}
		}
	}
}
