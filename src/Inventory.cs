using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Inventory holds items that are not in a scene map, allowing edit/management in the GameModalInventory.
/// </summary>
public class Inventory : MonoBehaviour, AttributeModifier
{
    //--------------------------------------------------------------------------------------

    public static string PROP_INVENTORY_COUNT = "InventoryCount";
    public static string PROP_INVENTORY_GOLD = "InventoryGold";

    /// <summary>
    /// Wear locations for item instances that represent armor pieces, weapons, amulets, etc.
    /// </summary>
    public enum EquipSlot
    {
        NONE,
        PRIMARY,     // left hand (one hand weapon? shield? wand?)
        SECONDARY,   // right hand (another weapon? another primary weapon if this is empty, etc.)
        CHEST,
        GLOVES,
        PANTS,
        BOOTS,
        HEAD,
        BACK,        // cloak
        NECK,        // talismans
        RING,        // talismans
        SHOULDERS,
        SHIELD,
        RANGE,
        AMMO,
        SPELL
    }

    //--------------------------------------------------------------------------------------

    /// <summary>
    /// Class-level variables.
    /// </summary>
    protected List<InventoryListener> listeners = new List<InventoryListener>();
    protected List<ItemInstance> listItems = new List<ItemInstance>();
    protected Dictionary<EquipSlot, ItemInstance> slots = new Dictionary<EquipSlot, ItemInstance>();
    protected int gold = 0;

    protected ItemInstance itemScratch;
    private float scratchfVal;

    //--------------------------------------------------------------------------------------

    public static EquipSlot convertEquipSlot(String s) 
    {
        // The loop relies on SPELL being the last EquipSlot value; a slot added after it would
        // never be matched. The match is case-sensitive against the enum name, and any unknown
        // string yields NONE.
        for(EquipSlot i = EquipSlot.NONE; i <= EquipSlot.SPELL; i++) 
        {
            if (s == i.ToString())
            {
                return i;
            }
        }
        return EquipSlot.NONE;
    }

    /// <summary>
    /// Only the four body-covering slots map to a material name; every other slot returns an empty
    /// string.
    /// </summary>
    public static string getMatName(EquipSlot slot) 
    {
        if(slot == EquipSlot.CHEST) 
        {
            return "BODY";
        }
        else if(slot == EquipSlot.GLOVES) 
        {
            return "HAND";
        }
        else if(slot == EquipSlot.PANTS) 
        {
            return "LEG";
        }
        else if(slot == EquipSlot.BOOTS) 
        {
            return "FOOT";
        }

        return string.Empty;
    }

    //--------------------------------------------------------------------------------------

    private void Awake()
    {
    }

    /// <summary>
    /// Get rid of all the item instance for this particular item id
    /// </summary>
    public void clearItemId(string itemId)
    {
        // Iterates a copy because removeItemInstance mutates listItems; removing from the live
        // list inside foreach would throw.
        List<ItemInstance> listItems = getAllItems();
        foreach(ItemInstance inst in listItems)
        {
            if (inst.def.id == itemId) 
            {
                removeItemInstance(inst);
            }
        }

        // Clears only the local copy, not the inventory.
        listItems.Clear();
    }

    /// <summary>
    /// Get rid of all stolen items
    /// </summary>
    public void clearStolenItems()
    {
        // Works on a copy for the same reason as clearItemId, since removal edits listItems.
        List<ItemInstance> listItems = getAllItems();
        foreach(ItemInstance inst in listItems)
        {
            if (inst.isStolen) 
            {
                removeItemInstance(inst);
            }
        }
        
        listItems.Clear();
    }

    /// <summary>
    /// Get rid of all inventory items.
    /// </summary>
    public void clearItems()
    {
        // Each item goes through removeItemInstance so equipped items are unequipped and listeners
        // are told, rather than wiping listItems directly.
        List<ItemInstance> listItems = getAllItems();
        foreach(ItemInstance inst in listItems)
        {
            removeItemInstance(inst);
        }
        
        listItems.Clear();
    }

    /// <summary>
    /// Get rid of all inventory items and gold.
    /// </summary>
    public void clear()
    {
        // Gold is zeroed without notifying listeners; only item removals raise events.
        gold = 0;

        List<ItemInstance> listItems = getAllItems();
        foreach(ItemInstance inst in listItems)
        {
            removeItemInstance(inst);
        }
        
        listItems.Clear();
    }

    public int getGold() 
    {
        return gold;
    }

    public void setGold(int amount) 
    {
        gold = amount;
    }

    public void modifyGold(int amount) 
    {
        // Gold never goes below zero; for example 30 gold modified by -50 leaves 0, not -20.
        gold += amount;
        if (gold < 0)
        {
            gold = 0;
        }
    }

    /// <summary>
    /// A zero or negative amount always passes.
    /// </summary>
    public bool hasGold(int amount)
    {
        if (gold >= amount) 
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Deducts only when the full amount is present, so a failed call leaves gold unchanged.
    /// </summary>
    public bool consumeGold(int amount) 
    {
        if (!hasGold(amount)) 
        {
            return false;
        }

        modifyGold(-amount);
        return true;
    }

    /// <summary>
    /// Attempt to consume this item.
    /// If the item quantity is 1, then we should remove it from the inventory and return true.
    /// If the item quantity is > 1, then we decrement it and return true (we can still consume one more item instance).
    /// </summary>
    public bool consumeItemInstance(ItemInstance item) 
    {
        if (item == null) 
        {
            return false;
        }

        // A quantity of 1 removes the whole instance, unequipping it first if needed.
        if (item.currentQuantity == 1) 
        {
            removeItemInstance(item);
            return true;
        }

        if (item.currentQuantity > 1) 
        {
            item.currentQuantity--;
            return true;
        }

        // A quantity of zero or below is treated as invalid: the instance is removed but false is
        // returned.
        removeItemInstance(item);
        return false;
    }

    /// <summary>
    /// Is the inventory empty, with nothing to loot from it?
    /// </summary>
    public bool isLootEmpty() 
    {
        // Items without an icon do not count as loot, so an inventory holding only such items and
        // no gold reports empty.
        if (listItems.Count > 0) 
        {
            foreach(ItemInstance item in listItems) 
            {
                if (item.hasGuiPrefab())
                {
                    return false;
                }
            }
        }

        if (gold > 0) 
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Return the number of items in our inventory.
    /// </summary>
    public int getItemCount()
    {
        return listItems.Count;
    }

    /// <summary>
    /// When someone is interested in getting inventory updates, they can attache to this inventory as a listener.
    /// </summary>
    /// <param name="listener"></param>
    public void addListener(InventoryListener listener)
    {
        if (!listeners.Contains(listener))
        {
            // New listeners are inserted at the front, so the most recently added listener is
            // notified first. Duplicates are ignored.
            listeners.Insert(0, listener);
        }
    }

    /// <summary>
    /// Listeners detach (remove) from the inventory here.
    /// </summary>
    /// <param name="listener"></param>
    public void removeListener(InventoryListener listener)
    {
        listeners.Remove(listener);
    }

    /// <summary>
    /// Create new instance from a def to the inventory.
    /// </summary>
    /// <param name="def"></param>
    public void addItemInstances(ItemDef def, int quantity)
    {
        // Each unit goes through addItemInstance, so stackable defs fill existing stacks first and
        // only open a new instance when every stack is full.
        for (int i = 0; i < quantity; i++)
        {
            addItemInstance(def);
        }        
    }

    /// <summary>
    /// Create new instance from a def to the inventory.
    /// </summary>
    /// <param name="def"></param>
    public ItemInstance addItemInstance(ItemDef def)
    {
        ItemInstance itemInstance = null;
        
        // Only defs with stackSize above 1 merge; a stack with room takes one more unit and no
        // onItemAdded is raised for it.
        if (def.isStackable()) 
        {
            itemInstance = findAvailableItemStackById(def.id);
            if (itemInstance != null) 
            {
                itemInstance.addQuantity(1);
                return itemInstance;
            }
        }

        itemInstance = def.createItemInstance();

        ensureItemInstanceAdded(itemInstance);
        return itemInstance;
    }

    /// <summary>
    /// Create new multiple instances of item defs to the inventory.
    /// </summary>
    /// <param name="listDefs"></param>
    public void addItemInstances(List<ItemDef> listDefs)
    {
        foreach(ItemDef def in listDefs)
        {
            addItemInstance(def);
        }
    }

    /// <summary>
    /// See if we have a particular item instance.
    /// </summary>
    public bool containsItemInstance(ItemInstance itemInstance)
    {
        if (listItems.Contains(itemInstance))
        {
            return true;
        }

        return false;
    }

    public void removeItemInstance(ItemInstance itemInstance)
    {
        // Items not held here are ignored, so calling this twice is harmless.
        if (!listItems.Contains(itemInstance))
        {
            return;
        }
        
        // If it is equipped, then unequip it before removing it from the inventory
        EquipSlot equipSlot = EquipSlot.NONE;
        bool isEquipped = false;
        // The loop runs to the end, so if the same instance sits in two slots, only the last one
        // found is unequipped.
        foreach(var kvp in slots)
        {
            if (kvp.Value == itemInstance) 
            {
                equipSlot = kvp.Key;
                isEquipped = true;
            }
        }

        // Unequipping happens before listeners hear onItemRemoved, so they see onUnequipped first.
        if (isEquipped)
        {
            unequip(equipSlot);
        }

        // Notify inventory listeners that this item is going to be removed
        foreach(InventoryListener listener in listeners)
        {
            // Listeners are called while the item is still in listItems.
            listener.onItemRemoved(itemInstance);
        }

        listItems.Remove(itemInstance);
    }

    public List<ItemInstance> getAllItems()
    {
        // Returns a fresh list so callers can remove items from the inventory while iterating it.
        List<ItemInstance> list = new List<ItemInstance>();
        foreach(ItemInstance item in listItems)
        {
            list.Add(item);
        }

        return list;
    }

    /// <summary>
    /// Return a single item that is equipped in this slot.
    /// </summary>
    /// <param name="slot"></param>
    public ItemInstance getEquippedItem(EquipSlot slot)
    {
        // Reuses a member field to avoid a local; callers must not rely on itemScratch after the
        // call, since equip also writes it.
        itemScratch = null;
        
        if (slots.TryGetValue(slot, out itemScratch))
        {
            return itemScratch;
        }

        return null;
    }

    /// <summary>
    /// Return all the items that are equipped.
    /// </summary>
    /// <returns></returns>
    public List<ItemInstance> getEquippedItems()
    {
        List<ItemInstance> complete = new List<ItemInstance>();
        foreach(var kvp in slots)
        {
            complete.Add(kvp.Value);
        }

        return complete;
    }

    /// <summary>
    /// Return all the items that are not equipped.
    /// </summary>
    /// <returns></returns>
    public List<ItemInstance> getUnequippedItems()
    {
        List<ItemInstance> complete = getAllItems();
        foreach(var kvp in slots)
        {
            // Removes one matching entry per equipped slot from the copy of all items.
            complete.Remove(kvp.Value);
        }

        return complete;
    }

    /// <summary>
    /// Return all the items, equipped or not, that are in this category.
    /// </summary>
    public List<ItemInstance> getItemsByCategory(ItemDef.ItemCategory category)
    {
        List<ItemInstance> list = new List<ItemInstance>();

        // The two EQUIPPED_* values are pseudo-categories; getCategory never returns them, so they
        // are handled by equipped state instead.
        if (category == ItemDef.ItemCategory.EQUIPPED_ALL)
        {
            foreach(ItemInstance item in listItems)
            {
                if (isEquipped(item))
                {
                    list.Add(item);
                }
            }

            return list;
        }
        else if (category == ItemDef.ItemCategory.EQUIPPED_WEAPONS)
        {
            foreach(ItemInstance item in listItems)
            {
                if (isEquipped(item) && item.def.isWeapon())
                {
                    list.Add(item);
                }
            }
            
            return list;
        }
        else
        {
            foreach(ItemInstance item in listItems)
            {
                if (item.def.getCategory() == category) 
                {
                    list.Add(item);
                }
            }

            return list;
        }
    }

    /// <summary>
    /// Return all the items that have the same slot
    /// </summary>
    public List<ItemInstance> getItemsBySlot(EquipSlot slot)
    {
        List<ItemInstance> list = new List<ItemInstance>();

        foreach(ItemInstance item in listItems)
        {
            if (item.def.slot == slot) 
            {
                list.Add(item);
            }
        }

        return list;
    }

    /// <summary>
    /// Return only the unequipped items, that are in this category.
    /// </summary>
    public List<ItemInstance> getUnequippedItemsByCategory(ItemDef.ItemCategory category)
    {
        List<ItemInstance> list = new List<ItemInstance>();
        foreach(ItemInstance item in listItems)
        {
            if (item.def.getCategory() == category && !isEquipped(item)) 
            {
                list.Add(item);
            }
        }

        return list;
    }

    /// <summary>
    /// Return all the items in our inventories that are of the same ItemType.
    /// </summary>
    public List<ItemInstance> getItemsByType(ItemDef.ItemType type)
    {
        List<ItemInstance> list = new List<ItemInstance>();
        foreach(ItemInstance item in listItems)
        {
            if (item.def.type == type)
            {
                list.Add(item);
            }
        }

        return list;
    }

    /// <summary>
    /// This should called once well within the GameModalNewDay Update loop when game needs to catch up
    /// with numerous in-game hours that passed in a very short real world time instance.
    /// Granularity of resets is on a per-day basis.
    /// </summary>
    public void checkForExpiredEnchantments()
    {
        // Expiry is only checked when this is called; an expired enchantment stays on the item
        // until then. Nulling the field does not change listItems, so the foreach stays valid.
        foreach(ItemInstance item in listItems)
        {
            if (item.enchantment != null) 
            {
                if (item.enchantment.isExpired()) 
                {
                    GameEventLog.instance.onGameEvent( item.enchantment.enchantName + " expired.");
                    item.enchantment = null;
                }
            }
        }
    }

    /// <summary>
    /// Return true/false if we have an item of this type.
    /// </summary>
    public bool hasItemType(ItemDef.ItemType type)
    {
        foreach(ItemInstance item in listItems)
        {
            if (item.def.type == type)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Is there at least one ranged melee weapon in here?
    /// </summary>
    public bool hasRangedWeapon()
    {
        foreach(ItemInstance item in listItems)
        {
            if (item.def.isRangedWeapon())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Is there at least one melee weapon in here?
    /// </summary>
    public bool hasMeleeWeapon()
    {
        foreach(ItemInstance item in listItems)
        {
            if (item.def.isMeleeWeapon())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Return an item by id.
    /// </summary>
    public ItemInstance findItembyId(string itemId)
    {
        foreach(ItemInstance item in listItems)
        {
            if (item.def.id == itemId) 
            {
                return item;
            }
        }
    
        return null;
    }

    /// <summary>
    /// Return the total quantity of all instances that match this id.
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public int getItemCount(string itemId)
    {
        // Sums quantities across all stacks, so two stacks of 5 and 3 give 8; this matches
        // getTotalQuantity.
        int count = 0;

        foreach(ItemInstance item in listItems)
        {
            if (item.def.id == itemId) 
            {
                count += item.currentQuantity;
            }
        }

        return count;
    }

    /// <summary>
    /// Return an item by item type.
    /// </summary>
    public ItemInstance findItemByType(ItemDef.ItemType itemType)
    {
        foreach(ItemInstance item in listItems)
        {
            if (item.def.type == itemType) 
            {
                return item;
            }
        }
        
        return null;
    }

    /// <summary>
    /// Return an item by id, that has space in a stack for another item.
    /// </summary>
    public ItemInstance findAvailableItemStackById(string itemId)
    {
        foreach(ItemInstance item in listItems)
        {
            // Full stacks are skipped; the first stack with room wins.
            if (item.def.id == itemId && item.hasStackSpace())
            {
                return item;
            }
        }
    
        return null;
    }

    /// <summary>
    /// Given the unique id of our item def, return the sum of all quantities of our item instances
    /// </summary>
    public int getTotalQuantity(string itemId)
    {
        int quantity = 0;
        
        foreach(ItemInstance item in listItems)
        {
            if (item.def.id == itemId)
            {
                quantity += item.currentQuantity;
            }
        }

        return quantity;
    }

    /// <summary>
    /// Attempt to equip a certain item into this inventory.
    /// </summary>
    public void equip(ItemInstance itemInstance, EquipSlot slot)
    {
        if (itemInstance == null) 
        {
            print("Tried to equip null item instance!!!!");
            return;
        }

        if (slot == EquipSlot.NONE)
        {
            print("Tried to equip item instance in slot NONE!!!");
            return;
        }

        ItemInstance currentItemInSlot = null;
        // Re-equipping the same instance into its current slot is a no-op and raises no events.
        if (slots.TryGetValue(slot, out currentItemInSlot))
        {
            if (itemInstance == currentItemInSlot) 
            {
                return;
            }
        }

        // Equipping an item from outside adds it to the inventory first, with an onItemAdded
        // event.
        ensureItemInstanceAdded(itemInstance);
        EquipSlot previousSlot = getItemInstanceEquipSlot(itemInstance);
        if (previousSlot != EquipSlot.NONE)
        {
            unequip(previousSlot);
        }
        // Clearing the slot before the two-hand checks keeps slots.Add below from throwing on a
        // duplicate key.
        unequip(slot);

        // A two-handed item frees SECONDARY; equipping into SECONDARY drops a two-handed PRIMARY.
        // Both slots never hold a two-hander pairing.
        if (itemInstance.def.twoHanded)
        {
            unequip(EquipSlot.SECONDARY);
        }
        else if (slot == EquipSlot.SECONDARY)
        {
            if (slots.TryGetValue(EquipSlot.PRIMARY, out itemScratch))
            {
                if (itemScratch.def.twoHanded)
                {
                    unequip(EquipSlot.PRIMARY);
                }
            }
        }

        // Add throws if the key already exists, so the unequip above must stay before it.
        slots.Add(slot, itemInstance);

        foreach(InventoryListener listener in listeners)
        {
            listener.onEquipped(itemInstance, slot);
        }

        // onEquipmentChanged fires once here plus once per unequip call above, so listeners may
        // see it several times per equip.
        foreach(InventoryListener listener in listeners)
        {
            listener.onEquipmentChanged();
        }
    }

    public void unequip(EquipSlot slot)
    {
        ItemInstance unequippedItem = null;
        
        // onUnequipped fires only when the slot held something, but onEquipmentChanged fires even
        // for an empty slot.
        if (slots.TryGetValue(slot, out unequippedItem))
        {
            foreach(InventoryListener listener in listeners)
            {
                listener.onUnequipped(unequippedItem);
            }
        }
        
        slots.Remove(slot);

        foreach(InventoryListener listener in listeners)
        {
            listener.onEquipmentChanged();
        }
    }

    /// <summary>
    /// See if an item instance is an equipped one.
    /// </summary>
    public bool isEquipped(ItemInstance itemInstance)
    {
        if (slots.ContainsValue(itemInstance))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// For item instances, give the equipday type it resides at (if it is equipped).
    /// </summary>
    public EquipSlot getItemInstanceEquipSlot(ItemInstance itemInstance)
    {
        foreach (KeyValuePair<EquipSlot, ItemInstance> entry in slots)
        {
            if (entry.Value == itemInstance)
            {
                return entry.Key;
            }
        }
        
        return EquipSlot.NONE;
    }

    /// <summary>
    /// This is how we expose any kind of data value modifiers to the system, to see
    /// if there is any effect on them for any attribute IDs.
    /// </summary>
    public void modifyValue(AttributeModifierInfo modInfo)
    {
        // Only equipped items contribute attribute modifiers; carried items have no effect.
        foreach (KeyValuePair<EquipSlot, ItemInstance> entry in slots)
        {
            entry.Value.modifyValue(modInfo);
        }
    }

    /// <summary>
    /// This is major convenient way to make sure that 1) we are added to the list of item instances,
    /// and 2) inform any observers that we added this item instance.
    /// </summary>
    protected void ensureItemInstanceAdded(ItemInstance itemInstance)
    {
        // Guards against adding the same instance twice, which also keeps onItemAdded from firing
        // twice.
        if (!listItems.Contains(itemInstance))            
        {
            listItems.Add(itemInstance);

            foreach(InventoryListener listener in listeners)
            {
                listener.onItemAdded(itemInstance);
            }
        }
    }

    /// <summary>
    /// Get the total weight of all items in the inventory.
    /// </summary>
    public float getTotalWeight()
    {
        scratchfVal = 0;
        foreach(ItemInstance item in listItems)
        {
            // Weight scales with stack size; a stack of 10 items of weight 0.5 adds 5.
            scratchfVal += ( item.def.weight * item.currentQuantity );
        }

        return scratchfVal;
    }

    /// <summary>
    /// Get the total armor points of all equipped items that are armor pieces.
    /// </summary>
    public float getTotalArmor()
    {
        scratchfVal = 0;
        foreach (KeyValuePair<EquipSlot, ItemInstance> entry in slots)
        {
            if (entry.Value.def.isArmor())
            {
                // Very simple for now.
                scratchfVal += ( entry.Value.def.power * 1 );
            }
        }

        return scratchfVal;
    }

    /// <summary>
    /// Return the item-relative "Item.x.<suffix>" index.
    /// </summary>
    protected string getBaseDataId(int index, string suffix)
    {
        // Index 2 with suffix "id" gives "Item.2.id".
        return "Item." + index + "." + suffix;
    }

    /// <summary>
    /// Save my stuff off.
    /// </summary>
    public void saveData(DataTable dt)
    {
        dt.setInt(PROP_INVENTORY_GOLD, gold);
        // Items are written by their position in listItems, from 0 to count - 1, which loadData
        // reads back in the same order.
        dt.setInt(PROP_INVENTORY_COUNT, listItems.Count);

        int i = 0;
        foreach(ItemInstance item in listItems)
        {
            dt.setString(getBaseDataId(i, "id"), item.def.id);
            dt.setInt(getBaseDataId(i, "quantity"), item.currentQuantity);
            
            if (item.isStolen) 
            {
                // The stolen key is written only when true; loadData defaults a missing key to
                // false.
                dt.setBool(getBaseDataId(i, "stolen"), true);
            }

            // Unequipped items save as NONE, which is 0, and are only added back on load rather
            // than equipped.
            dt.setInt(getBaseDataId(i, "slot"), (int) getItemInstanceEquipSlot(item));

            if (item.enchantment != null) 
            {
                dt.setString(getBaseDataId(i, "enchantName"), item.enchantment.enchantName);
                dt.setString(getBaseDataId(i, "enchantId"), item.enchantment.talentId);
                dt.setInt(getBaseDataId(i, "enchantLevel"), item.enchantment.talentLevel);
                dt.setInt(getBaseDataId(i, "enchantExpire"), item.enchantment.gameTickExpire);
            }

            if (item.runeDef != null) 
            {
                dt.setString(getBaseDataId(i, "runeItemId"), item.runeDef.id);
            }
            
            i++;
        }
    }



    /// <summary>
    /// Load all of my stuff up.
    /// </summary>
    public void loadData(DataTable dt)
    {
        // Clear out any existing stuff
        clear();

        gold = dt.getInt(PROP_INVENTORY_GOLD);
        int count = dt.getInt(PROP_INVENTORY_COUNT);

        ItemInstance itemInstance = null;

        for (int i = 0; i < count; i++)
        {
            string itemId = dt.getString( getBaseDataId(i, "id") );
            // A saved id with no matching def would leave nothing to create an instance from, so
            // saved ids must stay registered.
            itemInstance = ItemDefMgr.getItemDef(itemId).createItemInstance();

            itemInstance.currentQuantity = dt.getInt( getBaseDataId(i, "quantity") );
            // The quantity is set directly, bypassing stacking, so saved stacks keep their exact
            // size.
            itemInstance.isStolen = dt.getBool( getBaseDataId(i, "stolen"), false );
                        
            string enchantName = dt.getString( getBaseDataId(i, "enchantName") );
            // A missing enchantName key is taken to mean the item had no enchantment when saved.
            if (enchantName != null) 
            {
                ItemEnchantment enchantment = new ItemEnchantment();
                enchantment.enchantName = enchantName;
                enchantment.talentId = dt.getString( getBaseDataId(i, "enchantId") );
                enchantment.talentLevel = dt.getInt( getBaseDataId(i, "enchantLevel") );
                enchantment.gameTickExpire = dt.getInt( getBaseDataId(i, "enchantExpire") );
                itemInstance.enchantment = enchantment;
            }

            string runeItemId = dt.getString( getBaseDataId(i, "runeItemId") );
            if (runeItemId != null) 
            {
                itemInstance.runeDef = ItemDefMgr.getItemDef(runeItemId);
            }

            EquipSlot equipSlot = (EquipSlot) dt.getInt( getBaseDataId(i, "slot") );
            if (equipSlot != EquipSlot.NONE) 
            {
                // Equipped items go through equip, which also adds them to the list, so they are
                // not added twice.
                equip(itemInstance, equipSlot);
            }
            else
            {
                ensureItemInstanceAdded(itemInstance);
            }

        } // loop all items we saved
    }
}
