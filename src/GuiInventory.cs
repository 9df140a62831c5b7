/*
 * Shows an inventory as pooled quads in a container, filtered by item category or equip slot. When
 * the inventory belongs to the current actor, equipped items are sorted first. preShowContents
 * points the filter buttons at this instance, resets the filter to -1 (all items) and calls
 * refreshContents. refreshContents clears the pool, updates gold and weight, fetches and sorts the
 * items, fills one quad per item and lays them out. Each quad keeps its ItemInstance as its data
 * object, which labels, equip marks and index lookups read back. Virtual hooks such as onInit,
 * onSelect, onSetFilterCategory, onRefreshContents, getGoldFactor and getGoldToShow let subclasses
 * add behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiInventory : SimpleEventHandler,
ContainerListener {
	// textures
	public Texture texUnchecked = null;
	public Texture texCheckmark = null;
	public AudioClip clipSelect = null;
	/// <summary>
	/// These are shared static factors; getGoldFactor returns the sell factor unless overridden,
	/// and showItemInfo passes that value to ItemInfoPanel.
	/// </summary>
	public static float	GOLD_FACTOR_BUY = 1f;	
	public static float	GOLD_FACTOR_SELL = 0.1f;
	public static string	PREFAB_MONEYBAG = "itemsGui/Moneybag";

	public SimpleGUIContainer filterContainer;
	public SimpleGUIContainer actionContainer;

	public SimpleGUIElement elemGold;
	public SimpleGUIElement elemPlayerWeight;
	public SimpleGUIElement elemPlayerArmor;
	public bool showGold = true;

	protected SimpleGUIElement currentSelection = null;
	protected SimpleGUIContainer myContainer = null;

	protected int nextObjectIndex = 0;
	protected Inventory inventoryToDisplay;
	/// <summary>
	/// A negative value means all items. Otherwise the value is read as an EquipSlot when
	/// filterIsSlot is set, and as an ItemCategory when it is not.
	/// </summary>
	protected int	filterCategory = 0;
	protected bool filterIsSlot = false;

	/// <summary>
	/// This field holds the item being read and is set back to null after each use.
	/// </summary>
	protected ItemInstance itemScratch;

	private static System.Comparison<ItemInstance> hm = null;

	// Use this for initialization
	void Start () {
		myContainer = gameObject.GetComponent(typeof (SimpleGUIContainer)) as SimpleGUIContainer;
		if (myContainer != null) {
			myContainer.setContainerListener(this);
		}
		// An AudioSource is added if missing, so playOnAwake and playSelectSound always find one.
		if (GetComponent<AudioSource>() == null) {
			gameObject.AddComponent<AudioSource>();
		}
		GetComponent<AudioSource>().playOnAwake = false;
		// onInit runs last, so subclasses see the container listener and audio source already set
		// up.
		onInit ();
	}

	protected void playSelectSound () {
		GetComponent<AudioSource>().clip = clipSelect;
		GetComponent<AudioSource>().Play();
	}

	public virtual void onInit () {

	}

	public virtual float getGoldFactor () {
		return GOLD_FACTOR_SELL;
	}

	public void setInventory (Inventory inv) {
		inventoryToDisplay = inv;
	}

	public void setFilterCategory (int cat) {
		setFilterCategory (cat, false);
	}

	public void setFilterCategory (int cat, bool filterIsSlot) {
		filterCategory = cat;
		this.filterIsSlot = filterIsSlot;
		print("setFilter: " + cat + " isSlot: " + filterIsSlot);
		onSetFilterCategory (cat, filterIsSlot);
	}

	protected virtual void onSetFilterCategory (int cat, bool filterIsSlot) {

	}

	#region ContainerListener implementation
	public virtual void selectionChanged (SimpleGUIContainer container)
	{
		print ("GuiInventory " + gameObject.name + " selection changed to index: " + myContainer.getSelectionIndex());

		SimpleGUIElement selectedElem = container.getSelection();


		if (selectedElem == null) {
			// On deselection, the old quad stops animating and gets its label back.
			if (currentSelection != null) {
				currentSelection.stopAnimation();
				updateItemLabel (currentSelection);
				currentSelection = null;
			}
		} else {
			// Reselecting the same quad leaves its running animation alone.
			if (selectedElem != currentSelection) {
				if (currentSelection != null) {
					currentSelection.stopAnimation ();
					updateItemLabel (currentSelection);
				}
				// Starts a scale animation on the new selection using 1.1x and 1x scale vectors.
				selectedElem.animateScale(TransformAnimator.TransformOp.Animate, 1.1f * Vector3.one, Vector3.one, 0, 0.25f);
			}
			currentSelection = selectedElem;
		}

		// if confirmation dialog is enabled, close it without selecting anything.
		if (GuiConfirmDialog.instance.isDialogEnabled()) {
			GuiConfirmDialog.instance.hide();
		}

		onSelect ();
	}

	#endregion

	protected virtual void onSelect () {
		// gets called when the selection in the container changes.
	}

	public virtual void onSlotSelected (Inventory.EquipSlot slot) {

	}

	/// <summary>
	/// Returns the position in the full children list, non-layout children included, matching by
	/// reference on the data object; the result is -1 if no child holds the item.
	/// </summary>
	public int getItemIndex (ItemInstance item) {
		List<SimpleGUIElement> children = myContainer.getChildren();

		int index = 0;
		foreach (SimpleGUIElement elem in children) {
			if (elem.getDataObject() == item) {
				return index;
			}
			index++;
		}
		return -1;
	}

	public SimpleGUIElement getCurrentSelection () {
		return currentSelection;
	}

	protected void configFilterTarget () {
		// set each filter to use this guiInventory,
		if (filterContainer != null) {
			BtnInventoryFilter[] filterElements = filterContainer.GetComponentsInChildren<BtnInventoryFilter>();
			for (int i = 0; i < filterElements.Length; i++) {
				filterElements[i].guiInventoryToFilter = this;
			}
		}
	}

	protected void updateActiveFilterElement () {
		if (filterContainer != null) {
			SimpleGUIElement[] filterElements = filterContainer.GetComponentsInChildren<SimpleGUIElement>();
			for (int i = 0; i < filterElements.Length; i++) {
				// For slot filters the active child is cleared on every pass, so no category
				// button stays highlighted.
				if (filterIsSlot) {
					filterContainer.setActiveChild(null, false);
				} else if (filterElements[i].elemInt == filterCategory) {
					filterContainer.setActiveChild(filterElements[i], false);
				}
			}
		}
	}

	public virtual void preShowContents (SimpleGUIContainer container)
	{

		configFilterTarget ();

		if (filterContainer != null) {
			filterContainer.show (false);
		}

		// default category,
		setFilterCategory (-1);
		refreshContents ();
	}

	public virtual void preHideContents (SimpleGUIContainer container)
	{
		if (currentSelection != null) {
			currentSelection.stopAnimation();
			currentSelection = null;
		}
	}

	/// <summary>
	/// Equipped items sort before unequipped ones, and names break ties. For example, an equipped
	/// "Sword" against an unequipped "Axe" returns -1, so Sword comes first.
	/// </summary>
	public static int CompareItemsPlayer (ItemInstance itemInstance1, ItemInstance itemInstance2) {
		if (PlayerInterface.instance.currentActor.inventory.isEquipped(itemInstance2) && !PlayerInterface.instance.currentActor.inventory.isEquipped(itemInstance1)) {
			return 1;
		} else if (PlayerInterface.instance.currentActor.inventory.isEquipped(itemInstance1) && !PlayerInterface.instance.currentActor.inventory.isEquipped(itemInstance2)) {
			return -1;
		}
		return itemInstance1.def.name.CompareTo(itemInstance2.def.name);
	}

	public static int CompareItems (ItemInstance itemInstance1, ItemInstance itemInstance2) {
		return itemInstance1.def.name.CompareTo(itemInstance2.def.name);
	}

	/// <summary>
	/// A gold entry has no data object, so updateItemLabel would blank it. The amount is kept in
	/// elemInt instead.
	/// </summary>
	protected void setGoldInfo (SimpleGUIElement elem, int amount) {
		elem.GetComponent<Renderer>().material.mainTexture = MyGameMgr.getInstance().iconTexCoins;
		elem.elemData1 = null;
		elem.elemInt = amount;


		elem.setDataObject(null);

		elem.show(true);
		
		elem.setLabelText(amount + " gold pieces");
	}

	protected void setItemInfo (SimpleGUIElement elem, ItemInstance item) {
		if (item == null) {
			elem.GetComponent<Renderer>().material.mainTexture = ItemDefMgr.getGuiIconTextureEmpty();
			elem.elemData1 = null;
			elem.setDataObject(null);
		} else {
			elem.GetComponent<Renderer>().material.mainTexture = item.getGuiIconTexture();
			// "Select" marks quads that hold an item; empty slots get null.
			elem.elemData1 = "Select";
			elem.setDataObject(item);
		}
		
		elem.show(true);
		// The data object is set first, so updateItemLabel sees the item.
		updateItemLabel(elem);
	}

	public virtual void onRefreshContents () {

	}

	public virtual void refreshContents () {

		reset ();

		refreshGold ();
		refreshPlayerWeight ();

		// hide filter while inventory is refreshing
		if (filterContainer != null) {
			filterContainer.show(false);
			updateActiveFilterElement ();
		}
		
		List<ItemInstance> itemList = null;


		// retrieve inventory to display
		if (filterCategory < 0) {
			itemList = inventoryToDisplay.getAllItems();
		} else if (filterIsSlot) {
			itemList = inventoryToDisplay.getItemsBySlot((Inventory.EquipSlot)filterCategory);
		} else {
			itemList = inventoryToDisplay.getItemsByCategory((ItemDef.ItemCategory)filterCategory);
		}

		// sort and format inventory based on equipment if its current action is displaying player inventory.
		if (PlayerInterface.instance.currentActor.inventory == inventoryToDisplay) {
			Util.InsertionSort(itemList, GuiInventory.CompareItemsPlayer);
		}

		// set items.
		int order = 0;
		foreach (ItemInstance item in itemList) {
			// An item without a GUI prefab gets no quad and uses no order number.
			if (!item.hasGuiPrefab()) {
				continue;
			}

			SimpleQuad quad = getNextQuad();
			// reset cleared the data object, so this blanks the label; setItemInfo below writes
			// the real one.
			updateItemLabel(quad);


			quad.show(true);
			quad.containerOrder = order;
			quad.useAutoLayout = true;
			quad.stopAnimation();
			quad.setDataObject(item);
			setItemInfo(quad, item);
			order++;
		}


		myContainer.layout();
		onRefreshContents ();

	}

	protected void updateItemLabel (SimpleGUIElement elem) {
		itemScratch = (ItemInstance)elem.getDataObject();
		if (itemScratch == null) {
			elem.setLabelText(string.Empty);
		} else if (itemScratch.currentQuantity <= 1) {
			elem.setLabelText(itemScratch.def.name);
		} else {
			elem.setLabelText(itemScratch.def.name + " (" + itemScratch.currentQuantity + ")");
		}

		itemScratch = null;
	}

	protected void refreshEquipStatus () {
		foreach (SimpleGUIElement elem in myContainer.getChildren()) {
			if (!elem.useAutoLayout) {
				continue;
			}
			SimpleQuad quad = elem as SimpleQuad;
			// This returns rather than continuing, so an auto-layout child that is not a
			// SimpleQuad ends the marking for all later children.
			if (quad == null) {return;}
			
			itemScratch = (ItemInstance)elem.getDataObject();
			if (itemScratch != null) {
				if (inventoryToDisplay.isEquipped(itemScratch)) {
					// The material's _DetailTex slot shows the checkmark for equipped items and
					// texUnchecked for the rest.
					quad.GetComponent<Renderer>().material.SetTexture("_DetailTex", texCheckmark);
				} else {
					quad.GetComponent<Renderer>().material.SetTexture("_DetailTex", texUnchecked);
				}
			}
		}
	}

	protected void clearItemLabel (SimpleGUIElement elem) {
		elem.setLabelText(string.Empty);
	}

	protected SimpleQuad getNextQuad () {
		return (SimpleQuad)myContainer.getGuiPoolElement();
	}

	protected void clearSimpleButton (SimpleQuad simpleButton) {
		// just clear info.
		simpleButton.setDataObject(null);
		simpleButton.setLabelText(string.Empty);
	}
	
	public void reset () {
		// Each pooled quad's data and label are cleared before the pool is reset, so reused quads
		// start blank. The action wheel is hidden as well.
		List<ObjectPoolEntry> pool = myContainer.getGuiObjectPool();
		foreach (ObjectPoolEntry poolEntry in pool) {
			SimpleQuad buttonQuad = poolEntry.obj.GetComponent<SimpleQuad>();
			clearSimpleButton(buttonQuad);
		}
		myContainer.resetGuiPool();
		PlayerInterface.instance.actionWheel.hide(true);
	}

	public void showGoldInfo ( int amount ) {

		// currentSelection must not be null here.
		Vector2 posUR = currentSelection.r.getUpperRight();

		ItemInfoPanel.instance.showGoldInfo(currentSelection.screenToGui(posUR) + new Vector2(0.05f, 0), amount);


	}

	public void showItemInfo ( ItemInstance item ) {

		if (item == null) {
			ItemInfoPanel.instance.clear();
		} else {

			Vector2 posUR = currentSelection.r.getUpperRight();

			ItemInfoPanel.instance.showItemInfo(item, getGoldFactor());

			// The action container is placed from the info text's left and bottom edges, converted
			// through screenToGui, plus an offset. A 4:3 screen uses an x offset of 0.075 instead
			// of 0.045.
			posUR = new Vector2(ItemInfoPanel.instance.txt.r.left, ItemInfoPanel.instance.txt.r.bottom);

			Vector2 off = new Vector2(0.045f, 0.03f);
			if (SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect4x3) {
				off.x = 0.075f;
			}
			
			actionContainer.setPositionGuiRelative(currentSelection.screenToGui(posUR) + off);
			
		}
	}

	protected void refreshGold () {

		if (elemGold != null) {
			// update gold
			elemGold.getTextElement().setText(string.Empty + getGoldToShow());
			elemGold.show (false);
		}
	}

	protected virtual int getGoldToShow () {
		return PlayerInterface.instance.currentActor.inventory.getGold();
	}

	protected void refreshPlayerArmor () {
		
		if (elemPlayerArmor != null) {
			// update armor
			elemPlayerArmor.getTextElement().setText("Armor: " + PlayerInterface.instance.currentActor.inventory.getTotalArmor());
			elemPlayerArmor.show (false);
		}
	}

	protected void refreshPlayerWeight () {
		
		if (elemPlayerWeight != null) {
			// update weight
			elemPlayerWeight.getTextElement().setText("Weight: " + PlayerInterface.instance.currentActor.inventory.getTotalWeight() + "/" + PlayerInterface.instance.currentActor.getMaxWeight());
			elemPlayerWeight.show (false);
		}
	}

	public virtual void hideItemInfo () {
		ItemInfoPanel.instance.clear();
		if (actionContainer != null) {
			actionContainer.clearChildren(true, SimpleGUI.instance.transform);
		}
		if (filterContainer != null) {
			filterContainer.show(false);
		}
	}

	#region implemented abstract members of SimpleEventHandler

	public override void onEvent (SimpleGUIElement elem)
	{

		
	}

	public virtual void postShowContents (SimpleGUIContainer container) {
		
	}

	/// <summary>
	/// Returns the element to the object pool and shifts the auto-layout elements after it. The
	/// shift is the gap between the removed element's y and the y of the first element after it.
	/// With rows at y 10, 8 and 6, removing the first gives an offsetY of 8 - 10 = -2, so 8 moves
	/// to 10 and 6 moves to 8.
	/// </summary>
	protected void removeElement (SimpleGUIContainer container, SimpleGUIElement elemToRemove) {

		List<SimpleGUIElement> children = container.getChildren();

		bool didRemove = false;
		float oldY = 0;
		float offsetY = 0;
		bool sawAutoLayout = false;
		foreach (SimpleGUIElement elem in children) {
			if (!elem.useAutoLayout) {
				continue;
			}

			if (elem == elemToRemove) {
				didRemove = true;

				oldY = elem.transform.position.y;

				ObjectPoolMgr.instance.returnObject(elem.gameObject);

			} else if (didRemove) {
				// shift up all the layout elements by this amount.
				if (!sawAutoLayout) {
					sawAutoLayout = true;
					offsetY = elem.transform.position.y - oldY;
				}

				elem.transform.position = new Vector3(elem.transform.position.x, elem.transform.position.y - offsetY, elem.transform.position.z);
				// The screen rect is recalculated so it matches the moved transform.
				elem.calcScreenRect();
			}
		}
		// then do the remove.
		children.Remove(elemToRemove);
	}

	#endregion
}

/// <summary>
/// Pairs a screen aspect with an offset vector; Serializable lets Unity store it when it is used as
/// a field.
/// </summary>
[System.Serializable]
public class EquipModelViewOffset {
	public SimpleGUI.ScreenAspect	aspect;
	public Vector3		offset;
}
