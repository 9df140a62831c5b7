/*
 * Runs the equipment tab of the inventory screen. It lists the current actor's items, filtered by
 * category or by equip slot, and shows equipped items on ten slot elements. It turns the selected
 * item's definition into one or two action buttons, whose command strings come back through
 * onEvent. preShowContents builds a display model of the actor in front of the GUI camera, and
 * preHideContents only moves that model to a hidden layer. Applying a poison or rune takes two
 * steps: ApplyItem stores itemToApply and enters slot-select mode, then onSlotSelected checks the
 * chosen slot and a confirm dialog sends ConfirmApply back to onConfirmApply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiInventoryEquip : GuiInventory {

	/// <summary>
	/// Turned on in preShowContents and off in preHideContents, so it lights the scene only while
	/// this tab is open.
	/// </summary>
	public Light inventoryLight;
	/// <summary>
	/// The two action buttons are reused for every selection: configureActionButton and
	/// configureActionButton2 write the command string into elemData1, and onEvent dispatches on
	/// that string.
	/// </summary>
	public SimpleGUIElement btnAction;
	public SimpleGUIElement btnAction2;
	public SimpleGUIElement btnEquip;
	public SimpleGUIElement btnUnequip;
	public SimpleGUIElement btnLink;
	public SimpleGUIElement btnRead;
	public SimpleGUIElement btnApply;
	public SimpleGUIElement btnDrop;
	public SimpleGUIContainer linkContainer;
	public SimpleGUIContainer linkHideContainer;
	/// <summary>
	/// Placed at the slot element's upper-left corner, using x from the lower-left and y from the
	/// upper-left of its rect.
	/// </summary>
	public SimpleQuad quadHilightSlot;
	public SimpleGUIContainer panelEquip2;

	/// <summary>
	/// Slot element names differ from the slots they show: getSlotElement and refreshSlots map
	/// elemBack to SHOULDERS, elemHands to GLOVES, elemFinger to RING, elemLegs to PANTS and
	/// elemFeet to BOOTS.
	/// </summary>
	public SimpleGUIElement elemPrimary;
	public SimpleGUIElement elemSecondary;
	public SimpleGUIElement elemNeck;
	public SimpleGUIElement elemHead;
	public SimpleGUIElement elemChest;
	public SimpleGUIElement elemBack;
	public SimpleGUIElement elemHands;
	public SimpleGUIElement elemFinger;
	public SimpleGUIElement elemLegs;
	public SimpleGUIElement elemFeet;

	public SimpleGUIElement elemChooseSlot;
	public SimpleGUIElement elemSlotName;

	/// <summary>
	/// Shown only in slot-select mode and only when InputHandler reports a controller.
	/// </summary>
	public SimplePushButtonSlotSelect controllerSlotSelect;

	public EquipModelViewOffset[] viewOffsets;
	/// <summary>
	/// Set by ApplyItem and used by onSlotSelected and onConfirmApply; it stays set after the apply
	/// finishes.
	/// </summary>
	protected ItemInstance itemToApply;

	/// <summary>
	/// Created by initEquipModel and kept across openings of the tab while its name and actor still
	/// match the current actor.
	/// </summary>
	protected GameModel gameModelEquip;
	/// <summary>
	/// Fractions of the screen size, not pixels; preShowContents multiplies them by Screen.width
	/// and Screen.height.
	/// </summary>
	public Vector2 relPosEquipModel;
	public RuntimeAnimatorController equipAnimatorController;

	public GuiInventoryEquip() {
	}

	public override void onInit() {
		setInventory(PlayerInterface.instance.currentActor.inventory);
	}

	/// <summary>
	/// Runs on every selection change, and onEvent also calls it after equip, unequip and
	/// drop-cancel so the buttons match the item's new state.
	/// </summary>
	protected override void onSelect() {
		print("selection changed");

		PlayerInterface.instance.actionWheel.hide(true);
		filterContainer.show(true);
		setSlotSelectMode(false);

		// With nothing selected, the highlight moves to the filtered slot when the filter is a
		// slot, and is hidden otherwise.
		if (currentSelection == null) {
			hideItemInfo();
			if (filterIsSlot) {
				SimpleGUIElement e = getSlotElement((Inventory.EquipSlot)filterCategory);
				quadHilightSlot.setPositionScreenAbsolute(new Vector2(e.r.getLowerLeft().x, e.r.getUpperLeft().y));
				quadHilightSlot.show(true);
			} else {
				quadHilightSlot.hide(true);
			}
			return;
		}

		// Empties the action row so showItemSummary adds only the buttons that fit the new item.
		actionContainer.clearChildren(true, SimpleGUI.instance.transform);

		ItemInstance item = (ItemInstance)currentSelection.getDataObject();
		showItemSummary(item);

		if (item.def.slot == Inventory.EquipSlot.NONE) {
			quadHilightSlot.hide(true);
		} else {
			quadHilightSlot.setPositionScreenAbsolute(new Vector2(getSlotElement(item.def.slot).r.getLowerLeft().x, getSlotElement(item.def.slot).r.getUpperLeft().y));
			quadHilightSlot.show(true);
		}
	}

	/// <summary>
	/// Branch order decides the buttons. An equippable item gets Equip or Unequip, plus LINK if it
	/// is linkable. A linkable item with no slot gets Use plus LINK. Poison and rune items both get
	/// Apply, a book gets Read, and otherwise a destroyable item gets Destroy, which sends
	/// DropItem. An item that fits no branch gets no button.
	/// </summary>
	public void showItemSummary(ItemInstance item) {
		showItemInfo(item);
		this.playSelectSound();
		print("showItemSummary item ID: " + item.def.id);
		Inventory.EquipSlot slot = item.def.slot;
		if (slot != Inventory.EquipSlot.NONE) {
			if (inventoryToDisplay.isEquipped(item)) {
				configureActionButton("UnequipItem", "Unequip");
			} else {
				configureActionButton("EquipItem", "Equip");
			}
			if (item.def.isLinkable()) {
				configureActionButton2("Link", "LINK");
			}
		} else if (item.def.isLinkable()) {
			configureActionButton("UseItem", "Use");
			configureActionButton2("Link", "LINK");
		} else if (item.def.type == ItemDef.ItemType.POISON) {
			configureActionButton("ApplyItem", "Apply");
		} else if (item.def.type == ItemDef.ItemType.RUNE) {
			configureActionButton("ApplyItem", "Apply");
		} else if (item.def.type == ItemDef.ItemType.BOOK) {
			configureActionButton("ReadItem", "Read");
		} else if (item.def.isDestroyable()) {
			configureActionButton("DropItem", "Destroy");
		}
		actionContainer.show(false);
		actionContainer.layout();
		// Keeps the row's x and moves it to the bottom of the item info panel's bottom element.
		actionContainer.setPositionScreenAbsolute(new Vector2(actionContainer.r.left, ItemInfoPanel.instance.getBottomElement().r.bottom));

		hideLinkSlots();
	}

	/// <summary>
	/// The Contains check keeps the button from being added twice when the row was not cleared
	/// first.
	/// </summary>
	protected void configureActionButton(string cmd, string txt) {
		btnAction.elemData1 = cmd;
		btnAction.setLabelText(txt);
		if (!actionContainer.getChildren().Contains(btnAction)) {
			actionContainer.addChildElement(btnAction);
		}
	}

	protected void configureActionButton2(string cmd, string txt) {
		btnAction2.elemData1 = cmd;
		btnAction2.setLabelText(txt);
		if (!actionContainer.getChildren().Contains(btnAction2)) {
			actionContainer.addChildElement(btnAction2);
		}
	}

	protected override void onSetFilterCategory(int cat, bool filterIsSlot) {
		if (filterIsSlot) {
			Inventory.EquipSlot slot = (Inventory.EquipSlot)cat;
			StartCoroutine(doShowSlotName(slot));
		}
	}

	/// <summary>
	/// Puts the slot name beside the slot for two seconds of real time. Left-side slots get the
	/// label at their right edge, other slots get it to the left, shifted by the label's width. The
	/// deadline is stored in elemSlotName.elemFloat, not in a local, so a newer call moves the
	/// deadline for any coroutine still running. The loop also ends early once something else
	/// disables the label.
	/// </summary>
	IEnumerator doShowSlotName(Inventory.EquipSlot slot) {
		SimpleGUIElement elem = getSlotElement(slot);
		if (isLeftSideSlot(slot)) {
			elemSlotName.setPositionScreenAbsolute(new Vector2(elem.r.right, elem.r.top));
		} else {
			elemSlotName.setPositionScreenAbsolute(new Vector2(elem.r.left - elemSlotName.r.getWidth(), elem.r.top));
		}
		elemSlotName.setLabelText(slot.ToString());
		elemSlotName.show(true);

		float duration = 2.0f;
		elemSlotName.elemFloat = Time.realtimeSinceStartup + duration;

		bool done = false;
		while (!done) {
			if (Time.realtimeSinceStartup > elemSlotName.elemFloat) {
				done = true;
				elemSlotName.hide(true);
			} else if (!elemSlotName.enabled) {
				done = true;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Only HEAD, CHEST, PRIMARY, GLOVES and PANTS count as left-side. Every other slot, NONE
	/// included, returns false.
	/// </summary>
	protected bool isLeftSideSlot(Inventory.EquipSlot slot) {
		if (slot == Inventory.EquipSlot.HEAD || 
		    slot == Inventory.EquipSlot.CHEST || 
		    slot == Inventory.EquipSlot.PRIMARY || 
		    slot == Inventory.EquipSlot.GLOVES || 
		    slot == Inventory.EquipSlot.PANTS) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Each command reads the selection when it fires, so the commands that use currentSelection
	/// need an item to be selected.
	/// </summary>
	public override void onEvent(SimpleGUIElement elem) {
		if (elem.elemData1 == "EquipItem") {
			ItemInstance item = (ItemInstance)currentSelection.getDataObject();
			PlayerInterface.instance.currentActor.equipItem(item);
			GameUtil.hideAllTrailRenderers(PlayerInterface.instance.currentActor.gameModel.gameObject);
			// The refresh order after equip or unequip is armor, weight, equip status, slots, then
			// onSelect to swap Equip and Unequip.
			refreshPlayerArmor();
			refreshPlayerWeight();
			refreshEquipStatus();
			refreshSlots();
			onSelect();
		} else if (elem.elemData1 == "UnequipItem") {
			ItemInstance item = (ItemInstance)currentSelection.getDataObject();
			PlayerInterface.instance.currentActor.unequipItem(item);
			refreshPlayerArmor();
			refreshPlayerWeight();
			refreshEquipStatus();
			refreshSlots();
			onSelect();
		} else if (elem.elemData1 == "UseItem") {
			// Only items with a talent activation do anything here. The actor's animator must be
			// in an action-ready state and the item must be ready. Then the screen switches back
			// to the game GUI, the game is unpaused and the talent is prepared. Items with charges
			// equal to -1 are not consumed.
			ItemInstance item = (ItemInstance)currentSelection.getDataObject();
			if (item.def.hasTalentActivation()) {
				if (!PlayerInterface.instance.currentActor.gameModel.animatorGameModel.isActionReadyState()) {
					MyGameMgr.getInstance().showMessage("You can't use that now.");
				} else if (!item.isReady()) {
					MyGameMgr.getInstance().showMessage("Item isn't ready yet.");
				} else {
					SimpleGUI.instance.showOnlyElementsWithTag("GuiGame");
					GameMgr.instance.unpauseGame();
					// The item definition selects the talent by talentId and the entry in
					// talentLevels by talentLevel.
					PlayerInterface.instance.currentActor.prepareTalentActivation(TalentDefMgr.getTalentDef(item.def.talentId).talentLevels[item.def.talentLevel], item.def.id);
					if (item.def.charges != -1) {
						PlayerInterface.instance.currentActor.inventory.consumeItemInstance(item);
					}
				}
			}
		} else if (elem.elemData1 == "DropItem") {
			ItemInstance item = (ItemInstance)currentSelection.getDataObject();
			if (item != null) {
				if (item.def.isDestroyable()) {
					GuiConfirmDialog.instance.showConfirmDialog(this, false, "Drop this item?", null, "DropItemConfirm", "DropCancel", 1.0f);
				} else {
					MyGameMgr.getInstance().showMessage("You cannot drop a quest item.");
				}
			}
		} else if (elem.elemData1 == "DropItemConfirm") {
			ItemInstance item = (ItemInstance)currentSelection.getDataObject();
			PlayerInterface.instance.currentActor.inventory.removeItemInstance(item);
			// The index is read before the element is removed, so whichever element moves into
			// that position becomes the new selection.
			int idx = myContainer.getSelectionIndex();
			removeElement(myContainer, myContainer.getSelection());
			myContainer.setSelection(idx);
			refreshPlayerArmor();
			refreshPlayerWeight();
			refreshEquipStatus();
			refreshSlots();
		} else if (elem.elemData1 == "DropCancel") {
			onSelect();
		} else if (elem.elemData1 == "Link") {
			// Hides the filter while the action wheel is up. onNewLink shows it again after the
			// wheel's release handler runs.
			filterContainer.hide(true);
			PlayerInterface.instance.actionWheel.releaseHandler = OnActionWheelReleased;
			PlayerInterface.instance.actionWheel.show(false);
		} else if (elem.elemData1 == "ReadItem") {
			if (currentSelection != null) {
				ItemInstance itemInst = (ItemInstance)currentSelection.getDataObject();
				GuiReadPanel.instance.setJournalEntryId(itemInst.def.id);
				SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiRead");
			}
		} else if (elem.elemData1 == "ApplyItem") {
			itemToApply = (ItemInstance)currentSelection.getDataObject();
			setSlotSelectMode(true);
		} else if (elem.elemData1 == "ConfirmApply") {
			ItemInstance itemDest = (ItemInstance)elem.getDataObject();
			setSlotSelectMode(false);
			onConfirmApply(itemDest);
		} else if (elem.elemData1 == "CancelApply") {
			itemToApply = (ItemInstance)currentSelection.getDataObject();
			setSlotSelectMode(false);
		}
	}

	/// <summary>
	/// Entering the mode with a controller makes only the controller selector and the ten slot
	/// elements modal, and starts the selector at index 4. Leaving the mode hides both choose-slot
	/// elements and clears any modal set. In both directions the BtnSlotFilter flag on every slot
	/// element is updated.
	/// </summary>
	public void setSlotSelectMode(bool b) {
		if (b) {
			this.elemChooseSlot.show(false);
			if (InputHandler.hasController) {
				controllerSlotSelect.show(true);
				controllerSlotSelect.setSelectionIndex(4);

				List<SimpleGUIElement> modalElems = new List<SimpleGUIElement>();
				modalElems.Add(controllerSlotSelect);
				modalElems.Add(this.elemBack);
				modalElems.Add(this.elemChest);
				modalElems.Add(this.elemFeet);
				modalElems.Add(this.elemFinger);
				modalElems.Add(this.elemHands);
				modalElems.Add(this.elemHead);
				modalElems.Add(this.elemLegs);
				modalElems.Add(this.elemNeck);
				modalElems.Add(this.elemPrimary);
				modalElems.Add(this.elemSecondary);
				SimpleGUI.instance.setModalElements(modalElems);
			}
		} else {
			this.elemChooseSlot.hide(true);
			controllerSlotSelect.hide(true);
			SimpleGUI.instance.clearModal();
		}
		this.elemBack.GetComponent<BtnSlotFilter>().slotSelectMode = b;
		this.elemChest.GetComponent<BtnSlotFilter>().slotSelectMode = b;
		this.elemFeet.GetComponent<BtnSlotFilter>().slotSelectMode = b;
		this.elemFinger.GetComponent<BtnSlotFilter>().slotSelectMode = b;
		this.elemHands.GetComponent<BtnSlotFilter>().slotSelectMode = b;
		this.elemHead.GetComponent<BtnSlotFilter>().slotSelectMode = b;
		this.elemLegs.GetComponent<BtnSlotFilter>().slotSelectMode = b;
		this.elemNeck.GetComponent<BtnSlotFilter>().slotSelectMode = b;
		this.elemPrimary.GetComponent<BtnSlotFilter>().slotSelectMode = b;
		this.elemSecondary.GetComponent<BtnSlotFilter>().slotSelectMode = b;
	}

	/// <summary>
	/// The checks run in order, and the first one that fails shows its message. A poison needs an
	/// equipped weapon, while a rune may go on any equipped item. itemDest is passed to the dialog
	/// as its data object, and the ConfirmApply branch reads it back with getDataObject.
	/// </summary>
	public override void onSlotSelected(Inventory.EquipSlot slot) {
		ItemInstance itemDest = inventoryToDisplay.getEquippedItem(slot);
		if (itemDest == null) {
			MyGameMgr.getInstance().showMessage("Select an equipped item.");
		} else if (!inventoryToDisplay.isEquipped(itemDest)) {
			MyGameMgr.getInstance().showMessage("Select an equip slot.");
		} else if (itemToApply == null) {
			MyGameMgr.getInstance().showMessage("Nothing to apply.");
		} else if (!inventoryToDisplay.containsItemInstance(itemToApply)) {
			MyGameMgr.getInstance().showMessage("No item to apply.");
		} else if (itemToApply.def.type == ItemDef.ItemType.POISON && !itemDest.def.isWeapon()) {
			MyGameMgr.getInstance().showMessage("Select an equipped weapon.");
		} else {
			string msg = "Apply " + itemToApply.def.name + " to " + itemDest.def.name + "?";
			GuiConfirmDialog.instance.showConfirmDialog(this, false, msg, itemDest, "ConfirmApply", "CancelApply", 1.0f);
		}
	}

	/// <summary>
	/// A rune replaces the target's runeDef. Any other item becomes a new enchantment built from
	/// its talent, with resetDuration(90). In both cases the applied item is consumed, the target's
	/// slot flashes and the list is rebuilt.
	/// </summary>
	protected void onConfirmApply(ItemInstance itemDest) {
		if (itemDest == null) {
			return;
		}
		if (itemToApply.def.type == ItemDef.ItemType.RUNE) {
			itemDest.runeDef = itemToApply.def;
		} else {
			ItemEnchantment enchantment = new ItemEnchantment();
			enchantment.enchantName = itemToApply.def.name;
			enchantment.talentId = itemToApply.def.talentId;
			enchantment.talentLevel = itemToApply.def.talentLevel;
			enchantment.resetDuration(90);
			itemDest.setEnchantment(enchantment);
		}
		inventoryToDisplay.consumeItemInstance(itemToApply);
		SimpleGUIElement slot = getSlotElement(inventoryToDisplay.getItemInstanceEquipSlot(itemDest));
		StartCoroutine(doFlash((SimpleGUIMesh)slot));
		refreshContents();
	}

	/// <summary>
	/// Flashes for up to one second of real time, blending white to red with a ping-pong on the
	/// real-time clock. After each frame the colour is set back to white, so the slot ends white
	/// even when the loop stops early because the element was disabled.
	/// </summary>
	protected IEnumerator doFlash(SimpleGUIMesh elemFlash) {
		print("***********running doFlash");
		float duration = 1.0f; // 1 second
		bool done = false;
		float elapsed = 0;

		while (!done) {
			elapsed += SimpleGUI.instance.timeDeltaReal;
			if (!elemFlash.isEnabled) {
				done = true;
			} else if (elapsed > duration) {
				done = true;
			} else {
				elemFlash.setColor(Color.Lerp(Color.white, Color.red, Mathf.PingPong(Time.realtimeSinceStartup, 1.0f)));
				elemFlash.updateColors();
			}
			yield return null;
			elemFlash.setColor(Color.white);
			elemFlash.updateColors();
		}
	}

	protected void hideLinkSlots() {
	}

	/// <summary>
	/// Binds the wheel element the player released on to an Item command for the selected item's
	/// id.
	/// </summary>
	public void OnActionWheelReleased(SimpleGUIElement elem) {
		if (currentSelection != null) {
			ItemInstance item = (ItemInstance)currentSelection.getDataObject();
			PlayerInterface.instance.actionWheel.configureElement(elem, PlayerInterface.PlayerCommand.Item, item.def.id);
			StartCoroutine(onNewLink());
		}
	}

	/// <summary>
	/// Waits about half a second of real time, hides the action wheel, waits again, then shows the
	/// filter again only if the item container is still enabled.
	/// </summary>
	protected IEnumerator onNewLink() {
		float timeElapsed = 0;
		while (timeElapsed <= 0.5f) {
			timeElapsed += SimpleGUI.instance.timeDeltaReal;
			yield return null;
		}
		PlayerInterface.instance.actionWheel.hide(false);

		timeElapsed = 0;
		while (timeElapsed <= 0.5f) {
			timeElapsed += SimpleGUI.instance.timeDeltaReal;
			yield return null;
		}
		if (myContainer.isEnabled) {
			filterContainer.show(false);
		}
	}

	/// <summary>
	/// An existing model is kept only if its name equals the actor's default model id and it
	/// belongs to the current actor. Otherwise its customizations are removed and it is destroyed
	/// before a new one is built.
	/// </summary>
	protected void initEquipModel() {
		if (gameModelEquip != null) {
			if (gameModelEquip.name != PlayerInterface.instance.currentActor.defaultModelId || gameModelEquip.actor != PlayerInterface.instance.currentActor) {
				gameModelEquip.removeModelCustomizations();
				Destroy(gameModelEquip.gameObject);
				gameModelEquip = null;
			} else {
				print("Equip model ok");
				return;
			}
		}

		GameObject obj = Instantiate(Resources.Load(GameModel.RESOURCE_BASE + PlayerInterface.instance.currentActor.defaultModelId)) as GameObject;
		// The name is set to the model id because the reuse check above compares against it.
		obj.name = PlayerInterface.instance.currentActor.defaultModelId;
		obj.transform.parent = GameMgr.instance.transform;
		
		
		gameModelEquip = obj.GetComponent<GameModel>();

		// Swaps in the equip animator controller, removes any AnimatorGameModel and adds
		// AnimatorEquip. This happens before initGameModel.
		gameModelEquip.GetComponent<Animator>().runtimeAnimatorController = equipAnimatorController;
		AnimatorGameModel obsoleteAnimatorGameModel = gameModelEquip.GetComponent<AnimatorGameModel>();
		if (obsoleteAnimatorGameModel != null) {
			Destroy(obsoleteAnimatorGameModel);
		}
		gameModelEquip.gameObject.AddComponent<AnimatorEquip>();

		gameModelEquip.isEquipModel = true;
		gameModelEquip.initGameModel(PlayerInterface.instance.currentActor);

		gameModelEquip.weaponInHand = true;

		// Registers the model with the actor's inventory listeners.
		PlayerInterface.instance.currentActor.inventory.addListener(gameModelEquip);
	}

	/// <summary>
	/// The filter is reset to -1, meaning all items, before the list is rebuilt. The model must
	/// exist before it can be positioned below.
	/// </summary>
	public override void preShowContents(SimpleGUIContainer container) {
		Debug.Log("preShowContents: Equip");

		inventoryLight.enabled = true;

		configFilterTarget();

		setFilterCategory(-1);
		refreshContents();

		initEquipModel();
		setSlotSelectMode(false);

		// Example: relPosEquipModel (0.25, 0.5) on a 1920x1080 screen gives the screen point (480,
		// 540). That point is then projected 5 units in front of the GUI camera.
		Vector3 v3 = new Vector3(relPosEquipModel.x * Screen.width, relPosEquipModel.y * Screen.height, 5.0f);
		Vector3 v32;

		Vector3 v31 = SimpleGUI.instance.getCamera().ScreenToWorldPoint(v3);
		gameModelEquip.transform.position = v31;

		v32 = v31;
		gameModelEquip.transform.position = v32;
		gameModelEquip.transform.rotation = Quaternion.Euler(0, 168, 0);
		gameModelEquip.transform.localScale = new Vector3(3f,3f,3f);

		// Saved customization data is restored only when the current actor is the main actor.
		bool isMainActor = PlayerInterface.instance.currentActor == PlayerDataMgr.instance.mainActor;
		if (isMainActor) {
			gameModelEquip.restoreCustomizationData(PlayerDataMgr.instance.getDataTable());
		}

		// Moves the model onto a GUI layer. preHideContents later moves it to LAYER_HIDDEN.
		GameUtil.setLayerRecursively(gameModelEquip.gameObject, SimpleGUI.instance.guiBaseLayer + 2);
		
		gameModelEquip.attachEquippedItems();
	}

	public override void postShowContents(SimpleGUIContainer container) {
		StartCoroutine(doShowFilter());
	}

	/// <summary>
	/// Waits one frame before showing the filter and refreshing armor.
	/// </summary>
	IEnumerator doShowFilter() {
		yield return null;
		if (filterContainer != null) {
			filterContainer.show(false);
			updateActiveFilterElement();
		}

		refreshPlayerArmor();
	}

	public override void preHideContents(SimpleGUIContainer container) {
		Debug.Log("preHideContents: Equip");
	
		// Stops the selected element's animation and drops the selection, so the next showing
		// starts with nothing selected.
		if (currentSelection != null) {
			currentSelection.stopAnimation();
			currentSelection = null;
		}
		
		inventoryLight.enabled = false;

		if (gameModelEquip != null) {
			GameUtil.setLayerRecursively(gameModelEquip.gameObject, MyGameMgr.LAYER_HIDDEN);
		}
	}

	/// <summary>
	/// A negative filterCategory lists every item. Otherwise the value is an EquipSlot or an
	/// ItemCategory, depending on filterIsSlot. Sorting with CompareItemsPlayer happens only when
	/// the shown inventory is the current actor's.
	/// </summary>
	override public void refreshContents() {
		myContainer.clearSelection();
		reset();
		refreshGold();
		refreshPlayerArmor();
		refreshPlayerWeight();
		if (filterContainer != null) {
			filterContainer.show(false);
			updateActiveFilterElement();
		}
		List<ItemInstance> items = null;
		if (filterCategory < 0) {
			items = inventoryToDisplay.getAllItems();
		} else if (filterIsSlot) {
			items = inventoryToDisplay.getItemsBySlot((Inventory.EquipSlot)filterCategory);
		} else {
			items = inventoryToDisplay.getItemsByCategory((ItemDef.ItemCategory)filterCategory);
		}
		if (PlayerInterface.instance.currentActor.inventory == inventoryToDisplay) {
			Util.InsertionSort<ItemInstance>(items, CompareItemsPlayer);
		}

		refreshSlots();

		int i = 0;
		foreach (ItemInstance item in items) {

			// Items without a GUI prefab are skipped and use no containerOrder value, so the order
			// stays continuous: 0, 1, 2 and so on.
			if (item.hasGuiPrefab()) {	
				SimpleGUIElement elem = getNextQuad();
				elem.containerOrder = i;
				elem.useAutoLayout = true;
				elem.stopAnimation();
				setItemInfo(elem, item);
				i++;
			}
		}
		
		myContainer.layout();
		onRefreshContents();
	}

	/// <summary>
	/// Empty slots pass null to setItemInfo.
	/// </summary>
	public void refreshSlots() {
		setItemInfo(elemHead, inventoryToDisplay.getEquippedItem(Inventory.EquipSlot.HEAD));
		setItemInfo(elemNeck, inventoryToDisplay.getEquippedItem(Inventory.EquipSlot.NECK));
		setItemInfo(elemChest, inventoryToDisplay.getEquippedItem(Inventory.EquipSlot.CHEST));
		setItemInfo(elemBack, inventoryToDisplay.getEquippedItem(Inventory.EquipSlot.SHOULDERS));
		setItemInfo(elemPrimary, inventoryToDisplay.getEquippedItem(Inventory.EquipSlot.PRIMARY));
		setItemInfo(elemSecondary, inventoryToDisplay.getEquippedItem(Inventory.EquipSlot.SECONDARY));
		setItemInfo(elemHands, inventoryToDisplay.getEquippedItem(Inventory.EquipSlot.GLOVES));
		setItemInfo(elemFinger, inventoryToDisplay.getEquippedItem(Inventory.EquipSlot.RING));
		setItemInfo(elemLegs, inventoryToDisplay.getEquippedItem(Inventory.EquipSlot.PANTS));
		setItemInfo(elemFeet, inventoryToDisplay.getEquippedItem(Inventory.EquipSlot.BOOTS));
	}

	/// <summary>
	/// Returns null for NONE or any slot not listed here. onSelect checks for NONE before calling
	/// it.
	/// </summary>
	protected SimpleGUIElement getSlotElement(Inventory.EquipSlot slot) {
		if (slot == Inventory.EquipSlot.HEAD) {
			return elemHead;
		}
		if (slot == Inventory.EquipSlot.NECK) {
			return elemNeck;
		}
		if (slot == Inventory.EquipSlot.CHEST) {
			return elemChest;
		}
		if (slot == Inventory.EquipSlot.SHOULDERS) {
			return elemBack;
		}
		if (slot == Inventory.EquipSlot.PRIMARY) {
			return elemPrimary;
		}
		if (slot == Inventory.EquipSlot.SECONDARY) {
			return elemSecondary;
		}
		if (slot == Inventory.EquipSlot.GLOVES) {
			return elemHands;
		}
		if (slot == Inventory.EquipSlot.RING) {
			return elemFinger;
		}
		if (slot == Inventory.EquipSlot.PANTS) {
			return elemLegs;
		}
		if (slot == Inventory.EquipSlot.BOOTS) {
			return elemFeet;
		}
		return null;
	}

	/// <summary>
	/// Runs at the end of refreshContents, after the list layout.
	/// </summary>
	override public void onRefreshContents() {
		refreshEquipStatus();
		refreshSlots();
	}
}
