/*
 * Shows two item lists, the loot inventory (inventoryToDisplay in myContainer) and the current
 * actor's unequipped items (containerBackpack), and moves whole item stacks or the loot's gold
 * between them. A selection in either list clears the selection in the other and records which
 * side was picked in isSelectionBackpack. onSelect and showItemSummary then fill the info panel
 * and the action container with a Take or Put button. Button events arrive in onEvent, which
 * copies items one unit at a time into the target inventory, removes the source entry and rebuilds
 * the opposite list. The refresh methods rebuild both lists from pooled quads and apply the shared
 * filter category.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gui for looting a container
/// </summary>
public class GuiInventoryLoot : GuiInventory
{
    /// <summary>
    /// Assigned in Awake, so it holds the instance that woke most recently.
    /// </summary>
    public static GuiInventoryLoot instanceLoot;

    public SimpleText txtTitle;

    /// <summary>
    /// Copied onto the isStolen flag of each unit taken in onEvent; set through configure.
    /// </summary>
    public bool itemsTakenAreStolen;

    /// <summary>
    /// Lists the current actor's unequipped items; its selection changes reach selectionChanged
    /// through the listener registered in onInit.
    /// </summary>
    public SimpleGUIContainer containerBackpack;
    public SimpleGUIElement btnTake;
    public SimpleGUIElement btnPut;

    public AudioClip clipCoins;
    
    /// <summary>
    /// True when the current selection came from the backpack list; it decides whether Put or Take
    /// is offered, and in the trade subclass which gold factor is used.
    /// </summary>
    protected bool isSelectionBackpack;

    protected GameActor pickPocketTarget;

    protected SimpleGUIContainer currentContainer;

    //==============================================================================
    public GuiInventoryLoot()
    {
    }

    //==============================================================================
    void Awake()
    {
        instanceLoot = this;
        // The AudioSource is added only when none exists, so a prefab that already has one does
        // not get a second.
        if(GetComponent<AudioSource>() == null )
        {
            gameObject.AddComponent(typeof(AudioSource));
        }
    }

    //==============================================================================
    public override void onInit()
    {
        // Lets backpack selection changes reach selectionChanged, which tells the two containers
        // apart by reference.
        containerBackpack.setContainerListener(this);
    }
    
    //==============================================================================
    public void configure(string title, GameActor pickPocketTarget, bool itemsTakenAreStolen)
    {
        // onEvent reads the stolen flag for each unit it copies, so it must be set before any Take
        // event.
        this.pickPocketTarget = pickPocketTarget;
        this.itemsTakenAreStolen = itemsTakenAreStolen;
                
        txtTitle.setText(title);
    }
    
    //==============================================================================
    public override void selectionChanged(SimpleGUIContainer container)
    {
        print("GuiLoot " + container.gameObject.name + " selection changed to index: " + container.getSelectionIndex());

        // Dispatch is by reference: any container other than myContainer is treated as the
        // backpack.
        if(container == myContainer)
        {
            selectionChangedLootContainer();
        }
        else
        {
            selectionChangedBackpack();
        }
        // Any open confirmation dialog is hidden on every selection change, so a prompt raised for
        // one item does not stay up after another is picked.
        if (GuiConfirmDialog.instance.isDialogEnabled())
        {
            GuiConfirmDialog.instance.hide();
        }

        // Both selections are null after a deselect, because each branch above returns early on a
        // null selection; the info panel and action buttons are cleared here instead.
        if(myContainer.getSelection() == null && containerBackpack.getSelection() == null)
        {
            currentSelection = null;
            hideItemInfo();
            actionContainer.clearChildren(true, SimpleGUI.instance.transform);
        }
    }

    //==============================================================================
    protected void selectionChangedBackpack()
    {
        SimpleGUIElement selection =  containerBackpack.getSelection();
        // A null selection is a deselect; returning here leaves the loot list's selection as it
        // was.
        if(selection == null)
        {
            return;
        }
        isSelectionBackpack = true;
        // Clearing the loot selection keeps at most one item selected across both lists, and
        // onEvent acts only on currentSelection.
        myContainer.clearSelection();
        
        currentSelection = selection;
        onSelect();
    }

    //==============================================================================
    protected void selectionChangedLootContainer()
    {
        SimpleGUIElement selection =  myContainer.getSelection();
        if(selection == null)
        {
            return;
        }
        isSelectionBackpack = false;
        containerBackpack.clearSelection();
        
        currentSelection = selection;
        onSelect();
    }

    //==============================================================================
    protected override void onSelect()
    {
        print("selection changed");

        filterContainer.show(true);

        if(currentSelection == null)
        {
            hideItemInfo();
            return;
        }

        // Buttons from the previous selection are removed before showItemSummary adds the ones for
        // this item.
        actionContainer.clearChildren(true, SimpleGUI.instance.transform);        
        // A null data object stands for the gold entry, which refreshContentsLoot builds without
        // calling setDataObject.
        ItemInstance item = (ItemInstance)currentSelection.getDataObject();
        showItemSummary(item);
    }

    //==============================================================================
    public virtual void showItemSummary(ItemInstance item)
    {
        if(item != null)
        {
            print("showItemSummary item ID: " + item.def.id);
            showItemInfo(item);
        }
        else
        {
            // For the gold entry the amount is read from the quad's elemInt instead of from an
            // item.
            showGoldInfo(currentSelection.elemInt);
        }

        playSelectSound();

        // Overridable step: here it adds Take or Put, and GuiInventoryTrade also adds a price
        // label.
        onUpdateActionContainer(item);

    	actionContainer.show(false);
    	actionContainer.layout();    
    	// After layout the action row keeps its left edge but is moved down to the bottom of the
    	// info panel's lowest element, so it follows the item description whatever its length.
    	actionContainer.setPositionScreenAbsolute(new Vector2(actionContainer.r.left, ItemInfoPanel.instance.getBottomElement().r.bottom));        
    }
    
    //==============================================================================
    protected virtual void onUpdateActionContainer(ItemInstance item)
    {
        if(isSelectionBackpack)
        {
            actionContainer.addChildElement(btnPut);
        }
        else
        {
            actionContainer.addChildElement(btnTake);
        }
    }
    
    //==============================================================================    
    public void playCoinsSound()
    {
        SoundPoolMgr.instance.playClip(this.gameObject, clipCoins);        
    }
    
    //==============================================================================
    public void playTakeSound()
    {
        SoundPoolMgr.instance.playClip(gameObject, MyGameMgr.getInstance().clipTake);        
    }

    //==============================================================================
    public override void onEvent(SimpleGUIElement elem)
    {
        // TakeItem moves the selected loot entry into the current actor's inventory and needs a
        // current selection.
        if(elem.elemData1 == "TakeItem")
        {
            ItemInstance item = (ItemInstance)currentSelection.getDataObject();
            if(item == null)
            {
                //take the gold.
                PlayerInterface.instance.currentActor.inventory.modifyGold(inventoryToDisplay.getGold());
                inventoryToDisplay.setGold(0);
                playCoinsSound();
            }
            else
            {
                // A stack is copied one unit at a time: a quantity of 3 makes three
                // addItemInstance calls, each carrying the enchantments and the stolen flag. A
                // quantity of 0 copies nothing, but the original is still removed.
                for (int i = 0; i < item.currentQuantity; i++)
                {
                    // Add the item (which copies it) and then clone any enchantments
                    ItemInstance takenItem = PlayerInterface.instance.currentActor.inventory.addItemInstance(item.def);
                    takenItem.cloneEnchantments(item);
                    takenItem.isStolen = itemsTakenAreStolen;
                }
                // Remove the original item from the loot
                inventoryToDisplay.removeItemInstance(item);
                playTakeSound();
            }
            
            // The index is saved before the element is removed so the selection can be put back at
            // the same position; only the backpack list is rebuilt, while the loot list just loses
            // the one element.
            int tmp = myContainer.getSelectionIndex();
            removeElement(myContainer, currentSelection);
            myContainer.setSelection(tmp);
            refreshContentsBackpack();
        }
        else if(elem.elemData1 == "PutItem")
        {
            // PutItem mirrors TakeItem toward the loot inventory but leaves isStolen alone. It
            // does nothing for a null item, because the backpack list has no gold entry.
            ItemInstance item = (ItemInstance)currentSelection.getDataObject();
            if(item != null)
            {
                print("*** item is " + item);
                for (int i = 0; i < item.currentQuantity; i++)
                {
                    // Add the item (which copies it) and then clone any enchantments
                    ItemInstance putItem = inventoryToDisplay.addItemInstance(item.def);
                    putItem.cloneEnchantments(item);
                }
                
                // Here the loot list is rebuilt before the actor's original stack leaves the
                // inventory; the backpack keeps the saved selection index because only the loot
                // list is rebuilt.
                int tmp = containerBackpack.getSelectionIndex();
                removeElement(containerBackpack, currentSelection);
                containerBackpack.setSelection(tmp);
                refreshContentsLoot();
                PlayerInterface.instance.currentActor.inventory.removeItemInstance(item);
                playTakeSound();
            }
        }                
        else if(elem.elemData1 == "ConfirmLootWorld")
        {
            ((LootWorld)elem.getDataObject()).takeItem();
        }
    }
    
    //==============================================================================
    protected bool checkPickpocketDetected(int numChecks)
    {
        bool alert = false;
        return alert;
    }
    
    //==============================================================================
    public override void preShowContents(SimpleGUIContainer container)
    {
        // Each opening resets the filter to -1, meaning all items, and then rebuilds both lists.
        configFilterTarget();
        setFilterCategory(-1);

        currentContainer = myContainer;
        refreshContents();
    }

    //==============================================================================
    public override void preHideContents(SimpleGUIContainer container)
    {
        // The selected element stops animating and is forgotten, so the panel reopens with no
        // selection.
        if(currentSelection != null)
        {
            currentSelection.stopAnimation();
            currentSelection = null;
        }
    }    

    //==============================================================================
    public override void postShowContents(SimpleGUIContainer container)
    {
        
    }
    
    //==============================================================================
    public override void refreshContents()
    {
        // Loot first, then backpack; both call refreshGold and refreshPlayerWeight, so those run
        // twice per full refresh.
        refreshContentsLoot();
        refreshContentsBackpack();
        onRefreshContents();
    }
    
    //==============================================================================
    protected void refreshContentsLoot()
    {
        // Only the loot list's selection is dropped, which is why the Put path can restore the
        // backpack index before calling this.
        myContainer.clearSelection();
        refreshGold();
        refreshPlayerWeight();

        filterContainer.show(false);

        updateActiveFilterElement();
        
        reset();

        //apply filter
        List<ItemInstance> filteredItems = null;
        // A filterCategory below zero means no filter; otherwise filterIsSlot decides whether the
        // number is read as an equipment slot or as an item category.
        if(filterCategory < 0)
        {
            filteredItems = inventoryToDisplay.getAllItems();
        }
        else if(filterIsSlot)
        {
            filteredItems = inventoryToDisplay.getItemsBySlot((Inventory.EquipSlot)filterCategory);
        }
        else
        {
            filteredItems = inventoryToDisplay.getItemsByCategory((ItemDef.ItemCategory)filterCategory);
        }
		// Loot entries use the base class's CompareItems; the backpack list uses
		// CompareItemsPlayer.
		Util.InsertionSort<ItemInstance>(filteredItems, CompareItems);
        // order numbers the visible quads from 0. When the loot holds gold, the gold entry takes 0
        // and is listed first, so 50 gold and two items give orders 0, 1, 2.
        int order = 0;
        if(inventoryToDisplay.getGold() > 0)
        {
            SimpleQuad quadItem = getNextQuad();
            updateItemLabel(quadItem);
            quadItem.show(true);
            quadItem.containerOrder = order;
            quadItem.useAutoLayout = true;
            quadItem.stopAnimation();

            setGoldInfo(quadItem, inventoryToDisplay.getGold());
            order++;
        }
        
        foreach (ItemInstance item in filteredItems)
        {
            // Items without a GUI prefab are left out and do not use up an order number.
            if(item.hasGuiPrefab())
            {
                SimpleQuad quadItem = getNextQuad();
                updateItemLabel(quadItem);
                quadItem.show(true);
                quadItem.containerOrder = order;
                quadItem.useAutoLayout = true;
                quadItem.stopAnimation();

                quadItem.setDataObject(item);
                setItemInfo(quadItem, item);
                order++;
            }
        }
        myContainer.layout();
    }
    
    //==============================================================================
    protected void refreshContentsBackpack()
    {
        // Mirrors refreshContentsLoot for the actor's unequipped items, with no gold entry and no
        // slot filter: any non-negative category is read as an item category whatever filterIsSlot
        // says.
        containerBackpack.clearSelection();
        refreshGold();
        refreshPlayerWeight();
        
        filterContainer.show(false);

        updateActiveFilterElement();
        
        resetBackpack();
        
        //apply filter
        List<ItemInstance> filteredItems = null;
        if(filterCategory < 0)
        {
            filteredItems = PlayerInterface.instance.currentActor.inventory.getUnequippedItems();
        }
        else
        {
            filteredItems = PlayerInterface.instance.currentActor.inventory.getUnequippedItemsByCategory((ItemDef.ItemCategory)filterCategory);
        }
		Util.InsertionSort<ItemInstance>(filteredItems, CompareItemsPlayer);
        int order = 0;
        
        foreach (ItemInstance item in filteredItems)
        {
            if(item.hasGuiPrefab())
            {
                // Quads come from containerBackpack's own pool, which resetBackpack has just
                // reset.
                SimpleQuad quadItem = (SimpleQuad)containerBackpack.getGuiPoolElement();
                updateItemLabel(quadItem);
                quadItem.show(true);
                quadItem.containerOrder = order;
                quadItem.useAutoLayout = true;
                quadItem.stopAnimation();

                quadItem.setDataObject(item);
                setItemInfo(quadItem, item);
                order++;
            }
        }
        containerBackpack.layout();
    }

    //==============================================================================
    protected void resetBackpack()
    {
        // Every pooled entry, used or not, goes through clearSimpleButton before the pool itself
        // is reset.
        List<ObjectPoolEntry> entries = containerBackpack.getGuiObjectPool();
        foreach (ObjectPoolEntry entry in entries)
        {
            SimpleQuad elem = entry.obj.GetComponent<SimpleQuad>();
            clearSimpleButton(elem);
        }
        containerBackpack.resetGuiPool();
    }

    //==============================================================================
    public override void onRefreshContents()
    {
    }
    
    //==============================================================================
    protected void closeLootGui()
    {
        // Leaves only the elements tagged as in-game GUI visible and resumes the game if it was
        // paused.
        SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);

        if(GameMgr.instance.isGamePaused())
        {
            GameMgr.instance.unpauseGame();
        }
    }

}
