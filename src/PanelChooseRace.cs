/*
 * Holds the fixed list of playable races and runs the race-choice step of character creation.
 * RaceInfo pairs a display id with a model name and description. PanelChooseRace rebuilds pooled
 * quads from that list each time its container shows. Selecting a quad writes its model name into
 * both model id fields of the main actor, which decides the classes the next step lists. "Next"
 * moves to the class step whether or not anything is selected; "Prev" does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaceInfo
{

	public string id;
	/// <summary>
	/// Copied into the actor's model ids on selection, e.g. "humanMale" for "Human Male".
	/// </summary>
	public string modelName;
	public string desc;

	public RaceInfo (string id, string modelName, string desc)
	{
		this.id = id;
		this.modelName = modelName;
		this.desc = desc;
	}

	/// <summary>
	/// Builds a new five-entry list on every call; the two human entries share a description, as do
	/// the two half-elf entries.
	/// </summary>
	public static List<RaceInfo> getAvailablePlayerRaces ()
	{
		return new List<RaceInfo> () { new RaceInfo ("Human Male", "humanMale", "The adaptable humans are the most common race within the Kingdom of Aralon."),
			                               new RaceInfo ("Human Female", "humanFemale", "The adaptable humans are the most common race within the Kingdom of Aralon."),
			                               new RaceInfo ("Half-Elf Male", "elfMale", "The blood of elves runs thin within Aralon, but there are still some who are descended from that strong-willed, ancient race."),
			                               new RaceInfo ("Half-Elf Female", "elfFemale", "The blood of elves runs thin within Aralon, but there are still some who are descended from that strong-willed, ancient race."),
			                               new RaceInfo ("Troll", "trollMale", "The trolls of Aralon continue to thrive, relying on their natural strength and fortitude.")};
		
	}


}

public class PanelChooseRace : SimpleEventHandler, ContainerListener
{
	public SimpleText txtDesc;
	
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
		print ("race selection changed");
		this.currentSelection = container.getSelection ();
		onSelect ();
	}
	
	/**
	 * Allows subclasses to do other things when the user selects a
	 * choice from the list.
	 */
	protected virtual void onSelect ()
	{
		if (currentSelection != null) {
			print ("onSelect: " + currentSelection.gameObject.name);
			// The cast holds because refreshDisplay stores a RaceInfo as each quad's data object.
			RaceInfo raceInfo = (RaceInfo)currentSelection.getDataObject ();
			txtDesc.setText (raceInfo.desc);
			// Both the default and current model ids are set; the class panel reads modelId to
			// choose its class list.
			PlayerDataMgr.instance.mainActor.defaultModelId = raceInfo.modelName;
			PlayerDataMgr.instance.mainActor.modelId = raceInfo.modelName;
			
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

		List<RaceInfo> raceChoices = RaceInfo.getAvailablePlayerRaces ();
		int order = 0;
		foreach (RaceInfo raceInfo in raceChoices) {
			SimpleQuad quad = getNextQuad ();
			// The display id doubles as elemData1 and as the label text.
			quad.elemData1 = raceInfo.id;
			quad.setDataObject (raceInfo);
			quad.containerOrder = order;
			quad.setLabelText (raceInfo.id);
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
		print ("ChooseRace event: " + elem.elemData1);
		
		// Only logs; the Next branch below does not depend on a selection.
		if (getCurrentSelection () == null) {
			print ("Selection is null");
		}
		if (elem.elemData1 == "Next") {
			SimpleGUI.instance.showOnlyElementsWithTag ("GuiChooseClass");
		} else if (elem.elemData1 == "Prev") {
		} 
	}
}
