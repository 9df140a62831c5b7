/*
 * Sets the inventory's filter category from the button's elemInt, hides any shown item info, and
 * refreshes the list.
 */
using UnityEngine;

public class BtnInventoryFilter : SimpleEventHandler {
	
	public GuiInventory guiInventoryToFilter;
	
	public override void onEvent( SimpleGUIElement elem ) {
		guiInventoryToFilter.setFilterCategory( elem.elemInt );
		guiInventoryToFilter.hideItemInfo();
		guiInventoryToFilter.refreshContents();
	}
}
