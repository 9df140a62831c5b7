/*
 * Runs a shop whose stock is paid for in Karma, a counter kept in PlayerPrefs instead of in the
 * player's inventory. onInit fills shopInventory from a fixed loot definition, refreshContents
 * lists it with no category filter, and selecting an item shows its Karma price on a single action
 * button. PurchaseItem opens either a confirm prompt or a prompt to get more Karma.
 * PurchaseItemConfirm deducts the cost, gives one copy of the item and autosaves. The shop's stock
 * is not reduced by a purchase, so the same item can be bought again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiInventoryTradeSpecial : GuiInventory
{
    public Inventory shopInventory;
    
    public SimpleGUIElement btnAction;
    public SimpleGUIElement btnAction2;
    public SimpleGUIElement btnGetKarma;
    public SimpleGUIElement elemKarma;
    
    
    //==============================================================================
    public GuiInventoryTradeSpecial()
    {
    }

    //==============================================================================
    public override void onInit()
    {
        // Stock is generated here in onInit, not each time the panel is shown.
        setInventory(shopInventory);
        LootDef lootDefShop = LootDefMgr.getLootDef("IAP");
        List<string> items = lootDefShop.generateLootItemDefs();
        foreach (string itemDefId in items)
        {
            shopInventory.addItemInstance(ItemDefMgr.getItemDef(itemDefId));
        }

        // In the editor the stored Karma is set to zero at init by subtracting its current value.
        if(Application.isEditor)
        {
            modifyKarma(-getKarma());
        }
    }

    //==============================================================================
    public int getKarmaCost(ItemDef itemDef)
    {
        //Defaults:
        //Scroll      =     500    Karma
        //Rune        =     300    Karma
        //Potion      =     200    Karma
        //Other       =     400    Karma
        if(itemDef.name.Contains("Potion"))
        {
            // The checks run in the order Potion, Rune, Scroll, so a name containing both Potion
            // and Scroll costs 200, and a name matching none costs 400.
            return 200;
        }
        
        if(itemDef.name.Contains("Rune"))
        {
            return 300;
        }
        
        if(itemDef.name.Contains("Scroll"))
        {
            return 500;
        }

        return 400;
    }

    //==============================================================================
    protected override void onSelect()
    {
        print("selection changed");

        // Unlike the loot panel, this hides the action wheel and leaves the filter container
        // alone.
        PlayerInterface.instance.actionWheel.hide(true);

        if(currentSelection == null)
        {
            hideItemInfo();
            return;
        }

        actionContainer.clearChildren(true, SimpleGUI.instance.transform);        
        ItemInstance item = (ItemInstance)currentSelection.getDataObject();
        showItemSummary(item);
    }

    //==============================================================================
    public void showItemSummary(ItemInstance item)
    {
        // Reads item.def directly; this shop has no gold entry, so the item is expected to be set.
        showItemInfo(item);
        playSelectSound();
        print("showItemSummary item ID: " + item.def.id);
        // The single action button is set again for each selection, with the PurchaseItem command
        // and the item's Karma price as its label.
        configureActionButton("PurchaseItem", getKarmaCost(item.def) + " Karma");        
    	actionContainer.show(false);
    	actionContainer.layout();    
    	actionContainer.setPositionScreenAbsolute(new Vector2(actionContainer.r.left, ItemInfoPanel.instance.getBottomElement().r.bottom));        
    }
    


    //==============================================================================
    protected void configureActionButton(string cmd, string txt)
    {
        btnAction.elemData1 = cmd;
        btnAction.setLabelText(txt);
        // The button is added only if it is not already a child, so repeated configuration never
        // adds it twice.
        if(!actionContainer.getChildren().Contains(btnAction))
        {
            actionContainer.addChildElement(btnAction);
        }
    }
    
    //==============================================================================
    protected void configureActionButton2(string cmd, string txt)
    {
        btnAction2.elemData1 = cmd;
        btnAction2.setLabelText(txt);
        if(!actionContainer.getChildren().Contains(btnAction2))
        {
            actionContainer.addChildElement(btnAction2);
        }
    }
    
    //==============================================================================
    protected override void onSetFilterCategory(int cat, bool filterIsSlot)
    {
    }
    
    //==============================================================================
    public override void onEvent(SimpleGUIElement elem)
    {
        if(elem.elemData1 == "PurchaseItem")
        {
            ItemInstance item = (ItemInstance)currentSelection.getDataObject();
            if(item != null)
            {
                int karmaCost = getKarmaCost( item.def );
                // Affordability decides which prompt appears; with GetKarma as the confirm
                // command, the player is sent to the Karma purchase panel.
                if(karmaCost <= getKarma())
                {
                    GuiConfirmDialog.instance.showConfirmDialog(this, false, "Purchase this item for " + karmaCost + " Karma?", null, "PurchaseItemConfirm", "PurchaseCancel", 1);
                }
                else
                {
                    GuiConfirmDialog.instance.showConfirmDialog(this, false, "You need more Karma to purchase that item.", null, "GetKarma", "PurchaseCancel", 1);
                }
            }
        }
        else if(elem.elemData1 == "PurchaseItemConfirm")
        {   
            // The cost is checked again at confirm time, because Karma can change while the dialog
            // is open. The item comes from currentSelection, since the dialog was given a null
            // data object.
            ItemInstance item = (ItemInstance)currentSelection.getDataObject();
            int karmaCost = getKarmaCost( item.def );
            if(karmaCost <= getKarma())
            {
                modifyKarma(-karmaCost);
                // One copy of the definition is added, and the shop keeps its stock.
                PlayerInterface.instance.currentActor.inventory.addItemInstance(item.def);
                MyGameMgr.getInstance().showMessage("You purchased: " + item.def.name);   
                refreshKarma();
                // The game is saved right after each purchase.
                GameState.saveGame(FileMgr.instance.getAutoSaveFilename());
            }
        }
        else if(elem.elemData1 == "PurchaseCancel")
        {
            //restore respondible objects
            onSelect();
        }
        else if(elem.elemData1 == "GetKarma")
        {
            showGetKarmaGui();
        }
    }

    //==============================================================================
    protected void showGetKarmaGui()
    {
        // Shows only the elements tagged for the Karma purchase panel and the menu tabs, which
        // hides this shop.
        SimpleGUI.instance.showOnlyElementsWithTags("GuiBuyKarma", "GuiMenuTabs");
    }

    //==============================================================================
    public override void preShowContents(SimpleGUIContainer container)
    {
        Debug.Log("preShowContents: Equip");
        configFilterTarget();
        setFilterCategory(-1);
        refreshContents();
    
    }
    
    //==============================================================================
    public override void postShowContents(SimpleGUIContainer container)
    {
    }
    
    //==============================================================================
    private System.Collections.IEnumerator doShowFilter()
    {
        yield return null;
        if(filterContainer != null)
        {
            filterContainer.show(false);
            updateActiveFilterElement();
        }
        refreshPlayerArmor();
    }

    //==============================================================================
    public override void preHideContents(SimpleGUIContainer container)
    {
        Debug.Log("preHideContents: Equip");
        if(currentSelection != null)
        {
            currentSelection.stopAnimation();
            currentSelection = null;
        }

    }
        
    //==============================================================================
    public override void refreshContents()
    {
        setFilterCategory(-1);
        
        myContainer.clearSelection();
        
        reset();
        refreshKarma();

        if(filterContainer != null)
        {
            // The filter bar is hidden because this shop offers no category filter;
            // onSetFilterCategory is overridden to do nothing.
            filterContainer.hide(true);
        }

        //apply filter
        List<ItemInstance> filteredItems = null;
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
		// Sorted with the base class's CompareItems, as in the loot list.
		Util.InsertionSort<ItemInstance>(filteredItems, CompareItems);
        
        int order = 0;
        
        foreach (ItemInstance item in filteredItems)
        {
            if(item.hasGuiPrefab())
            {
                SimpleGUIElement quadItem = getNextQuad();
                quadItem.containerOrder = order;
                quadItem.useAutoLayout = true;
                quadItem.stopAnimation();

                setItemInfo(quadItem, item);
                order++;
            }
        }
        
        myContainer.layout();

        onRefreshContents();
    }
    
    //==============================================================================
    protected void refreshKarma()
    {
        // elemKarma is optional; when it is unassigned, refreshKarma does nothing.
        if(elemKarma != null)
        {
            elemKarma.getTextElement().setText("Karma: " + getKarma());
            elemKarma.show(false);
        }
        
    }
    
    //==============================================================================
    public static int getKarma()
    {
        // Karma lives in PlayerPrefs rather than the save game, and reads as 0 when the key has
        // never been written.
        return PlayerPrefs.GetInt(MyGameMgr.PROP_KARMA, 0);
    }
    
    //==============================================================================
    public static void modifyKarma(int amt)
    {
        // Read, add, write, then PlayerPrefs.Save flushes the value at once. A negative amount
        // spends Karma and no lower bound is applied, so 100 plus -300 stores -200; the callers
        // shown check the balance first.
        int karma = getKarma();
        karma += amt;
        PlayerPrefs.SetInt(MyGameMgr.PROP_KARMA, karma);
        PlayerPrefs.Save();
    }
    
    //==============================================================================
    public override void onRefreshContents()
    {
    }
    
    //==============================================================================
    protected System.Collections.IEnumerator doFlash(SimpleGUIMesh elemFlash)
    {
        // Tints the mesh back and forth between white and red for about one second, stops early if
        // the element is disabled, and always ends on white.
        print("***********running doFlash");
        float duration = 1f;
        bool done = false;
        float elapsed = 0f;
        while(!done)
        {
            // Elapsed time uses the GUI's real delta, so the flash still runs while the game is
            // paused; the colour phase comes from Time.realtimeSinceStartup, so it need not start
            // at white.
            elapsed += SimpleGUI.instance.timeDeltaReal;
            if(!elemFlash.isEnabled)
            {
                done = true;
            }
            else if(elapsed > duration)
            {
                done = true;
            }
            else
            {
                elemFlash.setColor(Color.Lerp(Color.white, Color.red, Mathf.PingPong(Time.realtimeSinceStartup, 1f)));
                elemFlash.updateColors();
            }
            yield return null;
        }
        elemFlash.setColor(Color.white);
        elemFlash.updateColors();
    }
    
    
}
