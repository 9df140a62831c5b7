using UnityEngine;

/// <summary>
/// Handler of an equipment slot button: filters the inventory to the slot, or in slot-select mode
/// picks the slot as the target.
/// </summary>
public class BtnSlotFilter : SimpleEventHandler
{
	public GuiInventoryEquip guiInventory;
	public Inventory.EquipSlot slot = Inventory.EquipSlot.NONE;
	public bool slotSelectMode = false;

	public override void onEvent(SimpleGUIElement elem)
	{
		if (guiInventory == null)
		{
			return;
		}
		if (slotSelectMode)
		{
			guiInventory.onSlotSelected(slot);
		}
		else
		{
			guiInventory.setFilterCategory((int)slot, true);
			guiInventory.hideItemInfo();
			guiInventory.refreshContents();
		}
	}
}
