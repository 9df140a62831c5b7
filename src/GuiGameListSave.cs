/*
 * Lists saves the player can write to: a "[New Save]" entry first, then every valid save except
 * the autosave. Selecting the new entry previews a fresh capture of the main camera; selecting an
 * existing save shows its level, location and stored screenshot, loaded asynchronously. The Save
 * event writes at once for the new entry and asks for confirmation before overwriting an existing
 * one. confirmSavedGame then saves to the filename held in the selection's elemData2 and returns
 * to the game menu.
 */
using UnityEngine;
using KGFUtils;

public class GuiGameListSave: SimpleEventHandler, ContainerListener {

	public SimpleText txtInfo;
	public SimpleQuad quadScreenshot;
	
	public SimpleGUIElement elemSaveButton; 
	
	protected SimpleGUIElement currentSelection;
	protected SimpleGUIContainer myContainer;
	
	protected Color32[] texColorBlack;
	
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
		currentSelection = container.getSelection();
		onSelect();
	} // end selectionChanges
	
	protected virtual void onSelect() {

		if (currentSelection != null) {

            print("onSelect: " + currentSelection.gameObject.name);
			elemSaveButton.getTextElement().setTextColor(Color.white);
			myContainer.setActiveChild(currentSelection, false);
			// get the filename from the current element
			FileMgrResult fileResult = (FileMgrResult)currentSelection.getDataObject();
            // A null data object marks the "[New Save]" entry created in handleGetFiles.
            if (fileResult == null) {
                txtInfo.setText("[New Save]");
                Texture2D t2D = (Texture2D)quadScreenshot.GetComponent<Renderer>().material.mainTexture;
                // Previews the current main-camera view, captured when the entry is selected.
                t2D.LoadImage(CaptureRenderTex.instance.capture(CameraMgr.instance.tCamMain, false, false));
                quadScreenshot.show();
            } 
            else {
                // process description for game list
                string level = GameConfig.extractPlayerLevel(fileResult.desc);
                string location = GameConfig.extractPlayerLocation(fileResult.desc);
                txtInfo.setText("Level " + level + "\n" + location);
                // remember the filename of the saved game
                currentSelection.elemData2 = fileResult.filename;

                // load screen
                FileMgr.instance.getFileAsync(handleGetFile, fileResult.filename );
            }
		} else {
			print("onSelect: null");
			txtInfo.setText(string.Empty);
            quadScreenshot.hide();
			// With nothing selected the Save button text turns gray; the next selection sets it
			// white again.
			elemSaveButton.getTextElement().setTextColor(Color.gray);
		}
	}
	
    public SimpleGUIElement getCurrentSelection() {
        return currentSelection;
    }
	
	 protected SimpleQuad getNextQuad() {
        return (SimpleQuad)myContainer.getGuiPoolElement();
    }
	
	public void refreshDisplay() {
        
		myContainer.clearSelection();
		myContainer.resetGuiPool(false);
		FileMgr.instance.getFilesAsync(handleGetFiles);
	}
	
	private void handleGetFiles(bool success, string msg, FileMgrResult[] results) {
		if (myContainer.isEnabled) {
			print("handleGetFiles: " + results.Length);
			SimpleQuad btn = null;
			
			// new game result
			btn = getNextQuad();
			// The new-save entry comes first whatever the file list holds, and already carries its
			// target filename in elemData2.
			btn.setLabelText("[New Save]");
			btn.elemData1 = "NewSave";
			btn.elemData2 = FileMgr.instance.getNewSaveFilename();
			btn.setDataObject(null);
			
			// loop through all files returned
			for (int i = 0; i < results.Length; i++) {
				if (results[i].isValid) {
					
					// skip autosave file
					if (results[i].filename == FileMgr.instance.getAutoSaveFilename()) {
						continue;
					}
				
					btn = getNextQuad();
					
					// Existing saves get elemData2 only in onSelect; saving needs a selection,
					// which always passes through onSelect, so it is set before confirmSavedGame
					// reads it.
					btn.elemData1 = "SaveOver";
					string desc = results[i].desc;
					string name = GameConfig.extractPlayerName(desc);
					string time = GameConfig.extractGameTime(desc);
					string label = name + "\n" + time ;

					
					btn.setLabelText(label);
					btn.setDataObject(results[i]);
				}
			}
			myContainer.layout();
		} 
	} // end handleGetFiles
	
	private void handleGetFile(bool success, string msg, FileMgrResult[] results) {
		if (myContainer.isEnabled && currentSelection != null && results[0].isValid && results[0].stream != null) {
			// make sure the selection is correct for the file we found
			FileMgrResult fileResult = (FileMgrResult)currentSelection.getDataObject();
			// The "[New Save]" entry never requests a file, but the selection may have moved to
			// it before this callback arrives, so fileResult can be null here.
			if (fileResult != null && results[0].filename == fileResult.filename) {

                // Decodes the stored screenshot into the preview texture, as the load list does.
                DataMgr dataMgr = GameState.loadGameDataMgr(results[0].stream);
				DataTable table = dataMgr.getDataTable(PlayerDataMgr.DATA_TABLE_NAME);
				byte[] rawData = table.getByteArray(PlayerDataMgr.PROP_SCREENSHOT);
				print("Loaded screenshot data size : " + rawData.Length);
				Texture2D t2D = (Texture2D)quadScreenshot.GetComponent<Renderer>().material.mainTexture;
				t2D.LoadImage(rawData);
                Vector2 currentSize = quadScreenshot.screenSizeToWorldSize(new Vector2(CaptureRenderTex.instance.texCapture.width, CaptureRenderTex.instance.texCapture.height));
				quadScreenshot.show();
			}
		} 
	}
	
	
	public override void onEvent(SimpleGUIElement elem) {
        // Save writes directly for the new entry; for an existing one it opens a confirm dialog
        // whose "SaveConfirm" event is handled by the next branch.
        if (elem.elemData1 == "Save") {
            
            // save game, show menu
            if (currentSelection != null) {
                if (currentSelection.elemData1 == "NewSave") {
                    confirmSavedGame();
                }
                else {
                    GuiConfirmDialog.instance.showConfirmDialog(this, false, "Overwrite saved game?", null, "SaveConfirm", "CancelSave", 1);
                }
			}
        }
        else if (elem.elemData1 == "SaveConfirm") {
            if (currentSelection != null) {
                confirmSavedGame();
            }
        }
        else if (elem.elemData1 == "Cancel") {
            // Returns to the game menu without saving.
            SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiGameMenu");
        }
	}
    
    protected void confirmSavedGame() {
        // Saves to elemData2: the new filename for the new entry, the existing file's name
        // otherwise.
        GameState.saveGame(currentSelection.elemData2);
        // Re-running onSelect refreshes the info text and preview for the current selection after
        // saving.
        onSelect();
        SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiGameMenu");
        MyGameMgr.getInstance().showMessage("Game Saved");
    }
	
} // end GuiGameListSave
