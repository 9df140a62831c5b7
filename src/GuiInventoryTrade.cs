/*
 * Turns the loot panel into a merchant shop: the loot side shows shopInventory, which initTrade
 * restocks from the merchant's loot definition, and the backpack side shows the player's goods.
 * Selecting an item adds a price label that uses the buy factor for shop items and the sell factor
 * for backpack items. Buying asks for confirmation through GuiConfirmDialog, whose confirm command
 * returns to onEvent with the item as data object. Selling skips the dialog and goes straight to
 * onSellConfirm after the stolen-goods check. isTrading reports an open trade until a trade-done
 * event sets isDone.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiInventoryTrade : GuiInventoryLoot
{
    public static GuiInventoryTrade instanceTrade;
    
    /// <summary>
    /// Holds the generated stock and is cleared and refilled by each initTrade.
    /// </summary>
    public Inventory shopInventory;
    
    public SimpleGUIElement elemTradeValue;
    public SimpleGUIElement elemAction;

    protected GameActorNpc currentNpc;

    public bool isDone;
    
    //==============================================================================
    public GuiInventoryTrade()
    {
    }

    //==============================================================================
    void Awake()
    {
        instanceTrade = this;
    }

    //==============================================================================
    public override void hideItemInfo()
    {
        ItemInfoPanel.instance.clear();
        // The price label is hidden as well, because onUpdateActionContainer puts it in the action
        // row beside the buttons.
        elemTradeValue.hide(false);
    }

    //==============================================================================
    public bool isTrading()
    {
        // A trade counts as open from initTrade until onEvent receives the trade-done command.
        if(currentNpc != null && !isDone)
        {
            return true;
        }

        return false;
    }

    //==============================================================================
    public void initTrade(GameActorNpc actorNpc)
    {
        currentNpc = actorNpc;
        // The shop is cleared before restocking, so each trade starts from fresh stock instead of
        // adding to the last one.
        shopInventory.clear();
        setInventory(shopInventory);
        LootDef lootDefShop = LootDefMgr.getLootDef(actorNpc.merchantLootDefId);
        // Makes one addItemInstance call for each returned definition id.
        List<string> items = lootDefShop.generateLootItemDefs();
        foreach (string itemDefId in items)
        {
            shopInventory.addItemInstance(ItemDefMgr.getItemDef(itemDefId));
        }

        isDone = false;
    }

    //==============================================================================
    protected override void onUpdateActionContainer(ItemInstance item)
    {
        actionContainer.addChildElement(elemTradeValue);        
        if(isSelectionBackpack)
        {
            actionContainer.addChildElement(btnPut);
        }
        else
        {
            actionContainer.addChildElement(btnTake);
        }
      
        // The factor comes from getGoldFactor, so the same item shows its buy price in the shop
        // list and its sell price in the backpack.
        elemTradeValue.setLabelText(item.getGoldValue(getGoldFactor()) + " gold");
    }

    //==============================================================================
    public override float getGoldFactor()
    {
        if(!isSelectionBackpack)
        {
            return GOLD_FACTOR_BUY;
        }
        else
        {
            return GOLD_FACTOR_SELL;
        }
    }
    
    //==============================================================================
    public void onSellConfirm(ItemInstance item)
    {
		// Quest items can't be sold while their quest is incomplete; once the quest is complete
		// the check lets them through.
		if(Util.isValid(item.def.questId) && !PlayerDataMgr.instance.questMgr.isComplete(item.def.questId))
		{
			MyGameMgr.getInstance().showMessage("You can't sell quest items.");
	        return;
		}

        // The player receives the sell price and loses the whole instance, and the item is not
        // added to the shop stock.
        int tmp = containerBackpack.getSelectionIndex();
        PlayerInterface.instance.currentActor.inventory.modifyGold(item.getGoldValue(GOLD_FACTOR_SELL));
        PlayerInterface.instance.currentActor.inventory.removeItemInstance(item);
        
        removeElement(containerBackpack, containerBackpack.getSelection());
        containerBackpack.setSelection(tmp);
        refreshContentsLoot();
        MyGameMgr.getInstance().showMessage("You sold: " + item.def.name); 
        playTakeSound();
    }
    
    //==============================================================================
    public void onBuyConfirm(ItemInstance item)
    {
        //confirm shopInventory still has it.
        if(!shopInventory.containsItemInstance(item))
        {
            return;
        }
                
        // consumeGold returning false refuses the purchase, so the item is given only after the
        // gold has been taken.
        if(!PlayerInterface.instance.currentActor.inventory.consumeGold(item.getGoldValue(GOLD_FACTOR_BUY)))
        {        
            MyGameMgr.getInstance().showMessage("Not enough gold");
            return;
        }
    
        int tmp = myContainer.getSelectionIndex();
        // The player gets the full quantity of the definition in one call, and the shop's instance
        // is then removed.
        PlayerInterface.instance.currentActor.inventory.addItemInstances(item.def, item.currentQuantity);
        
        shopInventory.removeItemInstance(item);
        
        removeElement(myContainer, myContainer.getSelection());
        myContainer.setSelection(tmp);
        refreshContentsBackpack();
        MyGameMgr.getInstance().showMessage("You bought: " + item.def.name); 
        playTakeSound();
    }
    
    //==============================================================================
    public override void onEvent(SimpleGUIElement elem)
    {
        string data1 = elem.elemData1;
        if(data1 == DialogOption.CMD_TRADE_DONE)
        {
            isDone = true;
        }
        else if(data1 == DialogOption.CMD_BUY)
        {
            // The selected item is stored in the dialog as its data object, so the later confirm
            // buys that item even if the selection changed in the meantime.
            GuiConfirmDialog.instance.showConfirmDialog(this, false, "Are you sure you want to purchase?", currentSelection.getDataObject(), DialogOption.CMD_BUY_CONFIRM, DialogOption.CMD_TRADE_CANCEL, 1);
        }
        else if(data1 == DialogOption.CMD_BUY_CONFIRM)
        {
            onBuyConfirm((ItemInstance)elem.getDataObject());
        }
        else if(data1 == DialogOption.CMD_SELL)
        {
            ItemInstance item = (ItemInstance)getCurrentSelection().getDataObject();
            // Stolen goods are refused unless the merchant's flag allows them; this check exists
            // only on the CMD_SELL path, not on CMD_SELL_CONFIRM.
            if(item.isStolen && !currentNpc.merchantBuyStolenItems)
            {
                MyGameMgr.getInstance().showMessage("Sorry, I do not buy stolen goods.");
                return;
            }
            onSellConfirm(item);
        }
        else if(data1 == DialogOption.CMD_SELL_CONFIRM)
        {
            onSellConfirm((ItemInstance)elem.getDataObject());
        }
    }
    


}
