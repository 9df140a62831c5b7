/*
 * Lists every item definition as a pooled quad, sorted by name, and gives the selected item to the
 * main actor's inventory. Each time the container is about to show, refreshDisplay empties the
 * pool and fills one quad per item with its icon, id and label, then lays them out. The take
 * button is visible only while the container has a selection. onEvent reads the item id back from
 * the selected quad's elemData1.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiBrowseItems : SimpleEventHandler, ContainerListener
{

	public SimpleGUIElement elemBtnTake;

	protected SimpleGUIContainer myContainer;
	
	// Initialization
	private void Awake ()
	{
		myContainer = (SimpleGUIContainer)GetComponent (typeof(SimpleGUIContainer));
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
		if (container.getSelection () != null) {
			elemBtnTake.show ();

		} else {
			elemBtnTake.hide ();
		}
	}

	/// <summary>
	/// Orders items by name using string CompareTo, so quads appear alphabetically.
	/// </summary>
	public static int CompareItems(ItemDef def1, ItemDef def2) {
		return def1.name.CompareTo(def2.name);
	}
	
	public void refreshDisplay ()
	{
		// Remove leftover buttons
		reset ();

		int order = 0;
		List<ItemDef> items = ItemDefMgr.getAll();
		// containerOrder below is numbered in the order the list has after this sort.
		Util.InsertionSort<ItemDef>(items, CompareItems);
		foreach (ItemDef item in items) {
			SimpleQuad quad = getNextQuad ();
			quad.GetComponent<Renderer>().material.mainTexture = item.getGuiIconTexture();
			// The id kept here is what onEvent passes to ItemDefMgr.getItemDef for the selected
			// quad.
			quad.elemData1 = item.id;
			quad.containerOrder = order;
			quad.setLabelText (item.name);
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
		// Acts only when something is selected; other events and a missing selection are ignored.
		if (elem.elemData1 == "TakeItem" && myContainer.getSelection() != null) {
			ItemDef item = ItemDefMgr.getItemDef (myContainer.getSelection().elemData1);
			PlayerDataMgr.instance.mainActor.inventory.addItemInstance(item);
			MyGameMgr.getInstance().showMessage(item.name + " added");
		}
	}
}
