/*
 * Runs the class-choice step of character creation. When the container shows, refreshDisplay lists
 * the classes ClassDefMgr returns for the main actor's current model id as pooled quads, each
 * carrying its CharClassDef. Selecting a quad stores it, shows the class description and marks it
 * as the container's active child. "Next" with a selection writes the class id and its ability
 * groups to the main actor, sets starting attributes, shows the "GuiCustomize" elements and
 * animates the main camera toward a face view; "Prev" returns to "GuiChooseRace". The model id
 * read here is set by the race panel's selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelChooseClass : SimpleEventHandler, ContainerListener
{

	public SimpleText txtDesc;
	
	/// <summary>
	/// Last selection reported by the container; null when nothing is selected, which blocks the
	/// Next step.
	/// </summary>
	protected SimpleGUIElement currentSelection;
	
	protected SimpleGUIContainer myContainer;
	
	// Initialization
	void Start ()
	{
		// Registered in Start; without a SimpleGUIContainer on the same object no container
		// callbacks reach this panel.
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if (myContainer != null) {
			myContainer.setContainerListener (this);
		}
	}
	
	/* (non-Javadoc)
	 * @see ContainerListener#preShowContents(SimpleGUIContainerPerPixelClicks)
	 */
	public void preShowContents (SimpleGUIContainer container)
	{
		refreshDisplay ();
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
		print ("class selection changed");
		// Cached so onEvent can read it later; it is null when the container's selection is
		// cleared.
		this.currentSelection = container.getSelection ();
		onSelect ();
	}
	
	/**
	 * Allows sdubclasses to do other things when the user selects a
	 * choice from the list.
	 */
	protected virtual void onSelect ()
	{
		if (currentSelection != null) {
			print ("onSelect: " + currentSelection.gameObject.name);
			// The cast holds because refreshDisplay stores a CharClassDef as each quad's data
			// object.
			CharClassDef charClassDef = (CharClassDef)currentSelection.getDataObject ();
			txtDesc.setText (charClassDef.getTextDesc ());
			
			myContainer.setActiveChild (currentSelection, false);
		} else {
			print ("onSelect: null");
			txtDesc.setText (string.Empty);
		}
	}
	
	public SimpleGUIElement getCurrentSelection ()
	{
		return currentSelection;
	}
	
	public void refreshDisplay ()
	{
		// Remove leftover buttons
		reset ();

		// The class list depends on the model id chosen in the race panel, so it is rebuilt every
		// time the panel shows.
		List<CharClassDef> charClasses = ClassDefMgr.getCharClasses (PlayerDataMgr.instance.mainActor.modelId);
		int order = 0;
		foreach (CharClassDef charClassDef in charClasses) {
			SimpleQuad quad = getNextQuad ();
			quad.elemData1 = charClassDef.id;
			quad.setDataObject (charClassDef);
			// Orders run 0, 1, 2 and so on in the order ClassDefMgr returns the classes.
			quad.containerOrder = order;
			// The label shows the class id itself, the same string stored in elemData1 and later
			// copied to classId.
			quad.setLabelText (charClassDef.id);
			++order;
		}
		myContainer.layout ();

	}
	
	protected SimpleQuad getNextQuad ()
	{
		return (SimpleQuad)myContainer.getGuiPoolElement ();
	}
	
	protected void reset ()
	{
		myContainer.resetGuiPool ();
	}
	
	public override void onEvent (SimpleGUIElement elem)
	{
		print ("ChooseClass event: " + elem.elemData1);

		// Only logged when null; the Next branch below checks the selection itself.
		SimpleGUIElement curSelection = getCurrentSelection ();
		if (curSelection == null) {
			print ("Selection is null");
		}
		if (elem.elemData1 == "Next" && curSelection != null) {
			PlayerDataMgr.instance.mainActor.classId = getCurrentSelection ().elemData1;
			// The groups are replaced, not appended, so going back and choosing another class
			// leaves no groups from the earlier choice.
			PlayerDataMgr.instance.mainActor.listTalentGroupIds.Clear ();
			PlayerDataMgr.instance.mainActor.listTalentGroupIds.AddRange (ClassDefMgr.getCharClassDef (PlayerDataMgr.instance.mainActor.classId).abilityGroups);

			// Must run after classId is set, because configStartingAttributes branches on it.
			configStartingAttributes ();

			SimpleGUI.instance.showOnlyElementsWithTag ("GuiCustomize");
			// Looked up by name each time; its light is switched on for the close-up, and
			// PanelCustomize switches it off again when leaving that step.
			GameObject ViewCreateCharacter4 = GameObject.Find ("ViewCreateCharacter4");
			// HACK: Show lights for close up face shot
			ViewCreateCharacter4.GetComponentInChildren<Light> ().enabled = true;
			GameUtil.createAnimation ("ZoomToFace", 2, CameraMgr.instance.camMain.gameObject, ViewCreateCharacter4, true);
		} else if (elem.elemData1 == "Prev") {
			// Going back needs no camera move here, since the camera is only zoomed after Next.
			SimpleGUI.instance.showOnlyElementsWithTag ("GuiChooseRace");
		} else {
			
		}
	}
	
	/// <summary>
	/// Sets base attributes for five class ids by exact string match; any other id leaves the
	/// attributes as they were. Each listed class totals 58 base points, e.g. Warrior 15 strength +
	/// 10 agility + 13 endurance + 10 intellect + 10 spirit = 58.
	/// </summary>
	protected void configStartingAttributes ()
	{
		if (PlayerDataMgr.instance.mainActor.classId == "Warrior") {
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.STRENGTH).setBase (15);
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.AGILITY).setBase (10);
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.ENDURANCE).setBase (13);
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.INTELLECT).setBase (10);
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.SPIRIT).setBase (10);
		} else if (PlayerDataMgr.instance.mainActor.classId == "Ranger") {
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.STRENGTH).setBase (10);
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.AGILITY).setBase (15);
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.ENDURANCE).setBase (12);
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.INTELLECT).setBase (11);
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.SPIRIT).setBase (10);
		} else if (PlayerDataMgr.instance.mainActor.classId == "Rogue") {
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.STRENGTH).setBase (14);
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.AGILITY).setBase (14);
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.ENDURANCE).setBase (10);
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.INTELLECT).setBase (10);
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.SPIRIT).setBase (10);
		} else if (PlayerDataMgr.instance.mainActor.classId == "Mage") {
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.STRENGTH).setBase (10);
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.AGILITY).setBase (10);
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.ENDURANCE).setBase (10);
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.INTELLECT).setBase (15);
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.SPIRIT).setBase (13);
		} else if (PlayerDataMgr.instance.mainActor.classId == "Paladin") {
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.STRENGTH).setBase (14);
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.AGILITY).setBase (10);
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.ENDURANCE).setBase (12);
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.INTELLECT).setBase (10);
			PlayerDataMgr.instance.mainActor.attMgr.getAttribute (Attribute.AttributeId.SPIRIT).setBase (12);
		}
	}
}
