/*
 * Lists saved games for loading, shows the selected save's level, location and stored screenshot,
 * and offers delete and iCloud upload. Showing the container calls refreshDisplay, which clears
 * the list and asks FileMgr for all files; handleGetFiles fills pooled quads when the answer
 * arrives. Selecting an entry stores its filename in the entry's elemData2 and loads that file
 * asynchronously so handleGetFile can extract the screenshot. Delete and upload go through a
 * confirm dialog whose confirm event comes back to onEvent, which then acts on the current
 * selection's elemData2.
 */
using UnityEngine;
using KGFUtils;

public class GuiGameList: SimpleEventHandler, ContainerListener {

    /// <summary>
    /// Fixed cloud name, so every upload writes to this same file.
    /// </summary>
    public static string CLOUD_FILE = "cloudSave.sav";

	public SimpleText txtInfo;
	public SimpleQuad quadScreenshot;
	
	public SimpleGUIElement elemDownloadButton; 
	public SimpleGUIElement elemLoadButton; 
	public SimpleGUIElement elemUploadButton;
	public SimpleGUIElement elemDeleteButton;
	
	
	protected SimpleGUIElement currentSelection;
	protected SimpleGUIContainer myContainer;
	
	private void Awake() {

		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if (myContainer != null) {
			myContainer.setContainerListener(this);
		}
	} // end Awake
	
	public void preShowContents(SimpleGUIContainer container) {
		refreshDisplay();
	} // end preShowContents
	
	public void postShowContents(SimpleGUIContainer container) {
	} // end postShowContents
	
	public void preHideContents(SimpleGUIContainer container) {
		// reset the display
		myContainer.resetGuiPool(false);
	}
	
	public void selectionChanged(SimpleGUIContainer container) {
		print("load game list selection changed");
		// May be null when the selection is cleared; onSelect handles both cases.
		currentSelection = container.getSelection();
		onSelect();
	} // end selectionChanges
	
	protected virtual void onSelect() {

		if (currentSelection != null) {

            print("onSelect: " + currentSelection.gameObject.name);
			elemLoadButton.getTextElement().setTextColor(Color.white);
			myContainer.setActiveChild(currentSelection, false);
			// get the filename from the current element
			FileMgrResult fileResult = (FileMgrResult)currentSelection.getDataObject();
			// process description for game list
			string level = GameConfig.extractPlayerLevel(fileResult.desc);
			string location = GameConfig.extractPlayerLocation(fileResult.desc);
			txtInfo.setText("Level " + level + "\n" + location);
			// remember the filename of the saved game
			currentSelection.elemData2 = fileResult.filename;
			
			// load screen
			FileMgr.instance.getFileAsync(handleGetFile, fileResult.filename );
					
			elemLoadButton.show();
            elemDeleteButton.show();
			// Upload is offered only when iCloud is available.
			if (FileMgr.iCloudAvailable) {
                elemUploadButton.show();
            }
            else {
                elemUploadButton.hide();
            }
		} else {
			print("onSelect: null");
			txtInfo.setText(string.Empty);
            quadScreenshot.hide();
			elemLoadButton.hide();
            elemDeleteButton.hide();
            elemUploadButton.hide();
		}
	}
	
    public SimpleGUIElement getCurrentSelection() {
        return currentSelection;
    }
	
	 protected SimpleQuad getNextQuad() {
        return (SimpleQuad)myContainer.getGuiPoolElement();
    }
	
	public void refreshDisplay() {
        
        if (FileMgr.iCloudAvailable) {
            elemDownloadButton.show();
        }
        else {
            elemDownloadButton.hide();
        }
		// Clearing first keeps no stale entry selected while the new file list loads.
		myContainer.clearSelection();
		myContainer.resetGuiPool(false);
		FileMgr.instance.getFilesAsync(handleGetFiles);
	}
	
	private void handleGetFiles(bool success, string msg, FileMgrResult[] results) {
		// The list may have been hidden before this callback arrives; its results are then
		// dropped.
		if (myContainer.isEnabled) {
			for (int i = 0; i < results.Length; i++) {
				// Invalid results get no quad; each valid one shows the player name and game time
				// on two lines, with "(Auto Save)" appended for the autosave file.
				if (results[i].isValid) {
					SimpleQuad btn = getNextQuad();
					string desc = results[i].desc;
					string name = GameConfig.extractPlayerName(desc);
					string time = GameConfig.extractGameTime(desc);
					string label = name + "\n" + time ;
					
					// check to see if this is the autosave file
					if (results[i].filename == FileMgr.instance.getAutoSaveFilename()) {
						label += "  (Auto Save)";
					}
					
					btn.setLabelText(label);
					btn.setDataObject(results[i]);
				}
			}
			myContainer.layout();
		} 
	} // end handleGetFiles
	
	private void handleGetFile(bool success, string msg, FileMgrResult[] results) {
		// Only the first result is used, and only when it carries a stream.
		if (myContainer.isEnabled && currentSelection != null && results[0].isValid && results[0].stream != null) {
			// make sure the selection is correct for the file we found
			FileMgrResult fileResult = (FileMgrResult)currentSelection.getDataObject();
			// The user may have selected another save while this file loaded; a different filename
			// means the screenshot belongs to the older selection and is not shown.
			if (results[0].filename == fileResult.filename) {

                DataMgr dataMgr = GameState.loadGameDataMgr(results[0].stream);
				DataTable table = dataMgr.getDataTable(PlayerDataMgr.DATA_TABLE_NAME);
				// Screenshot bytes from the player data table are decoded by LoadImage into the
				// quad's existing texture.
				byte[] rawData = table.getByteArray(PlayerDataMgr.PROP_SCREENSHOT);
				print("Loaded screenshot data size : " + rawData.Length);
				Texture2D t2D = (Texture2D)quadScreenshot.GetComponent<Renderer>().material.mainTexture;
				t2D.LoadImage(rawData);
					
				quadScreenshot.show();
			}
		} 
	}
	
	public void handleCloudDownload(bool success, string msg, FileMgrResult[] results) {
		if (success) {
			Debug.Log(@"cloud download successful, Bytes read: " + results[0].bytes.Length);
			// Downloaded bytes are stored under the name getNewSaveFilename returns, then the list
			// is rebuilt to include them.
			string localFile = FileMgr.instance.getNewSaveFilename();
			FileMgr.instance.saveLocalBytes(results[0].bytes, localFile);
			refreshDisplay();
		} else {
			Debug.Log(@"cloud download failed: " + msg);
		}
	}
	
	public override void onEvent(SimpleGUIElement elem) {
        if (elem.elemData1 == "DeleteGame") {
            if (getCurrentSelection() == null) {
                print("Selection is null, return");
                return;
            }
            print("DeleteGameFile: " + getCurrentSelection().elemData2);
            // The dialog is given "DeleteGameConfirm", which the next branch handles; nothing is
            // deleted here.
            GuiConfirmDialog.instance.showConfirmDialog(this, false, "Delete this game?", null, "DeleteGameConfirm", "Cancel", 1);
        }
        else if (elem.elemData1 == "DeleteGameConfirm") {
            // The selection is checked again because the confirm arrives as a separate event.
            if (getCurrentSelection() == null) {
                print("Selection is null, return");
                return;
            }
            print("DeleteGameConfirmFile: " + getCurrentSelection().elemData2);    
            // Deletes the file named in elemData2 by onSelect, then rebuilds the list.
            FileMgr.instance.deleteFile(getCurrentSelection().elemData2);
            refreshDisplay();  
        }
		else if (elem.elemData1 == "UploadGame") {
            if (getCurrentSelection() == null) {
                print("Selection is null, return");
                return;
            }
            print("Upload Game: " + getCurrentSelection().elemData2);
			GuiConfirmDialog.instance.showConfirmDialog(this, false, "Upload this game to iCloud?", null, "UploadGameConfirm", "Cancel", 1);
		}
        else if (elem.elemData1 == "UploadGameConfirm") {
            if (getCurrentSelection() == null) {
                print("Selection is null, return");
                return;
            }
            print("UploadGameConfirmFile: " + getCurrentSelection().elemData2);
            FileMgrResult fileResult = (FileMgrResult)currentSelection.getDataObject();
            // Reads the local save's bytes and writes them to CLOUD_FILE.
            FileMgr.instance.saveCloudBytes(FileMgr.instance.getLocalBytes(getCurrentSelection().elemData2), CLOUD_FILE);
            refreshDisplay();
        }
		else if (elem.elemData1 == "DownloadGame") {
            print("Download Game from cloud");
		}
	}
	
	
} // end GuiGameList
