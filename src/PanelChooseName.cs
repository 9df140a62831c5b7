using UnityEngine;

/// <summary>
/// Takes the player's name and finishes character creation.
/// </summary>
public class PanelChooseName : SimpleEventHandler, ContainerListener
{

	public SimpleGUIElement elemEnterName;

	protected SimpleGUIContainer myContainer;
	
	// Initialization
	void Start ()
	{
		myContainer = (SimpleGUIContainer)GetComponent (typeof(SimpleGUIContainer));
		if (myContainer != null) {
			myContainer.setContainerListener (this);
		}
		// elemEnterName must carry a BtnKeyboardInput component; typed text comes back through
		// onKeyboardInput.
		BtnKeyboardInput btnKeyboardInput = elemEnterName.gameObject.GetComponent<BtnKeyboardInput> ();
		btnKeyboardInput.handler = new KeyboardInputHandler (this.onKeyboardInput);
		btnKeyboardInput.textInput = "PlayerName";
	}
	
	/* (non-Javadoc)
	 * @see ContainerListener#preShowContents(SimpleGUIContainerPerPixelClicks)
	 */
	public void preShowContents (SimpleGUIContainer container)
	{
	}
	
	/* (non-Javadoc)
	 * @see ContainerListener#postShowContents(SimpleGUIContainerPerPixelClicks)
	 */
	public void postShowContents (SimpleGUIContainer container)
	{
	}


	/* (non-Javadoc)
	 * @see ContainerListener#preHideContents(SimpleGUIContainerPerPixelClicks)
	 */
	public void preHideContents (SimpleGUIContainer container)
	{
	}
	
	/* (non-Javadoc)
	 * @see ContainerListener#selectionChanged(SimpleGUIContainerPerPixelClicks)
	 */
	public void selectionChanged (SimpleGUIContainer container)
	{
	}
	
	/**
	 * Called when the player changes the player's name.
	 * 
	 * The handler assigned to the SimpleText object that checks for keyboard input
	 * assigns this method to the keyboard input handler; thus changes to the player
	 * name must trigger this method in order to be applied.
	 */
	public void onKeyboardInput (string txt)
	{
		string validName = txt;
		// Input that fails Util.isValid is replaced with "Player", so the name field is never left
		// holding that input.
		if (!Util.isValid (validName)) {
			validName = "Player";
		}
		elemEnterName.getTextElement ().setText (validName);
	}
	
	public override void onEvent (SimpleGUIElement elem)
	{
		print ("ChooseName event: " + elem.elemData1);
		if (elem.elemData1 == "Done") {
			// The name is read from the text element, so it is whatever onKeyboardInput last wrote
			// there.
			PlayerDataMgr.instance.mainActor.name = elemEnterName.getTextElement ().text;
			// Cheat mode: earn all talents and special powers, all attribute points, and lotsa gold
			if (PlayerDataMgr.instance.mainActor.name == "godmode") {
				PlayerDataMgr.instance.mainActor.listTalentGroupIds.Add ("Debug");
				PlayerDataMgr.instance.mainActor.talentMgr.talentPointsToSpend = 100;
				PlayerDataMgr.instance.mainActor.attMgr.attributePointsToSpend = 30;
				PlayerDataMgr.instance.mainActor.inventory.setGold (20000);
			}
			SimpleGUI.instance.hideAllElements (false);
			// Setting this flag lets the waiting event know that customization is finished.
			EvtWaitForGuiCustomize.isCustomizeDone = true;
		} else if (elem.elemData1 == "Prev") {
			SimpleGUI.instance.showOnlyElementsWithTag ("GuiCustomize");
			GameObject ViewCreateCharacter4 = GameObject.Find ("ViewCreateCharacter4");
			// HACK: Show lights for close up face shot
			ViewCreateCharacter4.GetComponentInChildren<Light> ().enabled = true;
			// When going from GuiChooseName to GuiCustomize, zoom back to close-up face shot
			GameUtil.createAnimation ("ZoomToFace", 2, CameraMgr.instance.camMain.gameObject, ViewCreateCharacter4, true);
		} else {
			
		}
	}
}
