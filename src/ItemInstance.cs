using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This is an enchantment that can be temporarily attached to an ItemInstance.
/// </summary>
public class ItemEnchantment
{
    //--------------------------------------------------------------------------------------

    /// <summary>
    /// Attributes exposed to public.
    /// </summary>
    public string enchantName;
    public string talentId;
    public int talentLevel;
    public int gameTickExpire;

    //--------------------------------------------------------------------------------------

    /// <summary>
    /// Reset the expiration duration to this number of game ticks from now.
    /// </summary>
    /// <param name="durationTicks"></param>
    public void resetDuration(int durationTicks) 
    {
        // The expiry is absolute, in game ticks; for example tick 100 plus 30 gives 130.
        gameTickExpire = MyGameMgr.gameTick + durationTicks;
    }

    /// <summary>
    /// See if we are at (or past) our expiration date.
    /// </summary>
    public bool isExpired() 
    {
        if (MyGameMgr.gameTick >= gameTickExpire) 
        {
            return true;
        }

        return false;
    }
}

public class ItemInstance
{
    /// <summary>
    /// These properties are public as they can change at any time during the game.
    /// </summary>
    public ItemDef def;
    public bool isStolen;
    public ItemDef runeDef;
    public ItemEnchantment enchantment;

    protected List<ItemMeshInfo> listMeshInfo = new List<ItemMeshInfo>();

    // How many of this item are in this instance?
    public int currentQuantity = 1;

    /// <summary>
    /// The last time a cooldown'able item was reset.
    /// </summary>
    public float gameTimeReset = -9999;

    //--------------------------------------------------------------------------------------

    public ItemInstance(ItemDef def)
    {
        this.def = def;
    }

    /// <summary>
    /// This method completely clones the item specific "private" properties to this particular item instance.
    /// </summary>
    public void cloneEnchantments(ItemInstance itemSource)
    {
        // Questionable, cloning enchantments here... possibly performance nightmare for a longer
        // list of enchantments. Then again this will probably only happen when the player changes their
        // rune item, so it seems fair to enforce constraints that make it harder to pull off Final Fantasy
        // rune tricks.  We can decide, or allow a configuration (command line param or whatever) to turn
        // on/off this feature.
        if (itemSource.enchantment != null)
        {
            // The enchantment is copied field by field so the two items do not share one mutable
            // object.
            enchantment = new ItemEnchantment();
            enchantment.enchantName = itemSource.enchantment.enchantName;
            enchantment.talentId = itemSource.enchantment.talentId;
            enchantment.talentLevel = itemSource.enchantment.talentLevel;
            enchantment.gameTickExpire = itemSource.enchantment.gameTickExpire;
        }

        // Just give a reference to the rune for now.
        if (itemSource.runeDef != null) 
        {
            // The rune def is shared by reference, which is fine because defs are prototypes.
            runeDef = itemSource.runeDef;
        }
    }

    /// <summary>
    /// Return a new clone of this ItemInstance, including quantity, MINUS all enchantments.
    /// The number of enchantments on an item is limited, whereas quantities are not. So cloning the
    /// quantity is OK, but clonging rune enchantment would let you potentially slap a fire spell on a 
    /// stack of 2000 bows that are cooldown-readily spammable instantly... that would be cheezy (with a 
    /// capital "Z").
    /// </summary>
    public ItemInstance createClone()
    {
        // Only quantity is carried over; stolen flag, rune, enchantment and cooldown start fresh.
        ItemInstance itemInstance = def.createItemInstance();
        itemInstance.currentQuantity = currentQuantity;

        return itemInstance;
    }

    /// <summary>
    /// Attach an enchantment to this item.
    /// </summary>
    public void setEnchantment(ItemEnchantment enchant)
    {
        this.enchantment = enchant;
    }

    /// <summary>
    /// Return the moment in "game time" that this item will be ready to trigger cooldown again.  Compare this
    /// property with MyGameMgr.gameTimeSeconds to see if we are cooled off.
    /// </summary>
    public float gameTimeReady
    {
        get
        {
            return gameTimeReset + def.cooldownSeconds;
        }
    }

    /// <summary>
    /// Returns true if we are in a "cooled off" state, meaning we can trigger this item instance to do something.
    /// </summary>
    public bool isReady()
    {
        // Strictly greater, so the item is not ready at the exact ready moment.
        if (MyGameMgr.gameTimeSeconds > gameTimeReady)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reset the timeout to right now, so we emulate a "cool off" (cooldown) process.
    /// </summary>
    public void reset()
    {
        gameTimeReset = MyGameMgr.gameTimeSeconds;
    }

    /// <summary>
    /// Return a value in (0.0, 1.0) range that says how readily available this item
    /// instance is from a cooldown standpoint.  This is currently stateless.
    /// </summary>
    public float getReadyFactor()
    {
        // A cooldown of zero or less means the item is always fully ready.
        if ( (gameTimeReady - gameTimeReset) <= 0)
        {
            return 1;
        }

        // With a 4-second cooldown reset at 10 and time now 11, this gives 1 - (14 - 11) / 4 =
        // 0.25.
        return 1 - Mathf.Clamp( (gameTimeReady - MyGameMgr.gameTimeSeconds) / (gameTimeReady - gameTimeReset), 0, 1 );
    }

    /// <summary>
    /// Add to our quantity.
    /// </summary>
    public void addQuantity(int n)
    {
        currentQuantity += n;
    }

    /// <summary>
    /// Set our quantity.
    /// </summary>
    public void setQuantity(int n)
    {
        currentQuantity = n;
    }

    /// <summary>
    /// See if we have room to add another item instance an an existing item stack.
    /// </summary>
    public bool hasStackSpace()
    {
        // Non-stackable defs have stackSize 1, so an instance of quantity 1 never reports space.
        if (currentQuantity < def.stackSize)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// See if our parent game actor can equip us.  This method is where the bulk of the work
    /// is done to verify that our game actor can use this equipment. 
    /// NOTE: This should really be somewhere in the ItemDef, but that would imply that ItemDef
    /// has a list of ItemInstances (used by the ItemDef).  Right now the ItemDef itself has 
    /// no reference as to which instances have been created from it.
    /// </summary>
    public bool canEquip(GameActor actor)
    {
        // If we are a player, and we require a minmum of something, and we don't have at least that...
        if (actor.isPlayer() && def.attReqValue > 0 && actor.attMgr.getAttribute(def.attReqId).getBaseValue() < def.attReqValue)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// See if this inventory item instance has a gui icon prefab, meaning we should load it when
    /// the inventory menu comes on.
    /// </summary>
    public bool hasGuiPrefab()
    {
        // Empty and null icon names both mean the item has no inventory icon.
        if (def.iconName == null || def.iconName == string.Empty)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// This is how we get the ui icon out to the item list in the Inventory menu.  Once
    /// we have the proper atlas set up, it will be selectable from a .xml file of some sort.
    /// </summary>
    public Texture getGuiIconTexture()
    {
        return def.getGuiIconTexture();
    }

    /// <summary>
    /// Utility to get the basic instance info from this instance, at the default gold value factor.
    /// </summary>
    public string getBasicItemInfo()
    {
        return getBasicItemInfo(1.0f);
    }

    /// <summary>
    /// Utility to get the basic instance info from this instance.  Prefix it with the game balance, if necessary.
    /// </summary>
    public string getBasicItemInfo(float goldValueFactor)
    {
        string info = string.Empty;

        // Display the player character slot that relates to this equipment.
        if (def.slot != Inventory.EquipSlot.NONE) 
        {
            info = info + def.slot + "\n";
        }

        if (def.isWeapon())
        {
            // Weapons list damage from the power and variance range.
            info = info + MyGameMgr.getMinValue(def.power, def.variance) + " - " + MyGameMgr.getMaxValue(def.power, def.variance) + " Damage\n";
            info += getWeightAndGoldInfo(goldValueFactor);
            info += getAttReqDesc();
        }
        else if (def.isArmor())
        {
            info = info + (def.power) + " Armor\n";
            info += getAttReqDesc();
            info += getWeightAndGoldInfo(goldValueFactor);
        }
        else if (def.type == ItemDef.ItemType.FOOD)
        {
            info = info + (def.power) + " Food\n";
            info += getWeightAndGoldInfo(goldValueFactor);
        }
        else if (def.type == ItemDef.ItemType.POISON)
        {
            info += "Weapon Poison\n";
            info += getWeightAndGoldInfo(goldValueFactor);
            info += getAttReqDesc();
        }
        else if (def.type == ItemDef.ItemType.RUNE)
        {
            info += "Item Enchantment\n";
            info += getWeightAndGoldInfo(goldValueFactor);
        }
        else 
        {
            info += getWeightAndGoldInfo(goldValueFactor);
            info += getAttReqDesc();
        }

        info += getOtherItemInfo();

        return info;
    }

    /// <summary>
    /// Get the formatted weight/gold description.
    /// </summary>
    protected string getWeightAndGoldInfo(float goldValueFactor)
    {
        // At or above the buy factor the sale line is left out.
        if (goldValueFactor >= GuiInventory.GOLD_FACTOR_BUY)
        {
            return string.Empty;
        }

        return "Sell: " + getGoldValue(goldValueFactor) + " gold";
    }

    /// <summary>
    /// Get formatted attribute required description.
    /// </summary>
    protected string getAttReqDesc()
    {
        if (def.attReqValue > 0) 
        {
            return "\nMin " + def.attReqId + ": " + def.attReqValue + "\n";
        }

        return string.Empty;
    }

    /// <summary>
    /// Return the gold value of this item.  Take into effect the factor we have about how much the gold
    /// value is devalued (i.e. selling the item back to a shop, etc).
    /// </summary>
    public int getGoldValue(float goldValueFactor)
    {
        // The factor is applied to one unit, truncated, then multiplied by quantity. For example
        // factor 0.5 on a value of 15 gives 7, times 3 is 21.
        int value = (int) (goldValueFactor * def.getGoldValue());

        // Factor in the amount of items in the stack if there are more than one.
        value *= currentQuantity;

        // The result is never below 1 gold, even for worthless items.
        if (value < 1) 
        {
            value = 1;
        }

        return value;
    }

    /// <summary>
    /// Return other - usually attribute type - data associated with this item instance.
    /// </summary>
    public string getOtherItemInfo()
    {
        return getOtherItemInfo("\n", ",");
    }

    /// <summary>
    /// Return other item info with the passed in separator.  Null prefix means no prefix.
    /// </summary>
    public string getOtherItemInfo(string prefix, string separator)
    {
        string info = prefix;
        if (info == null) 
        {
            info = string.Empty;
        }

        // Single-charge and uncharged items (-1 by default) show no charge line.
        if (def.charges > 1) 
        {
            info += "Charges: " + def.charges + "\n";
        }
        
        // Handy-dandy reusable helper item info each iteration per attribute.
        bool isFirst = true;
        AttributeModifierInfo modInfo = new AttributeModifierInfo();

        // Let the attribute/value effects from the item apply to the returned item info, starting with strength.
        for (Attribute.AttributeId attId = Attribute.AttributeId.STRENGTH; attId <= Attribute.AttributeId.LAST_ATTRIBUTE_ID; attId++)
        {
            modInfo.attId = attId;
            // The helper is reset each pass so one attribute's value does not carry into the next.
            modInfo.isZero = false;
            modInfo.modValue = 0;
            // Uses this instance's own modifyValue, so both the def's and the rune's effects
            // appear in the text.
            modifyValue(modInfo);

            float modValue = modInfo.modValue;
            if (modValue != 0)
            {
                if (!isFirst)                 
                {
                    info += separator;
                }

                // Add indentifier and value to the text buffer.
                info += Attribute.attInfo[attId].name + " +" + (int) modValue;
                isFirst = false;
            }
        }

        // Check for attached enchantment talents as well.
        if (def.hasTalentActivation()) 
        {
            TalentDef talentDef = TalentDefMgr.getTalentDef(def.talentId);

            if (!isFirst)
            {
                info += "\n";
            }

            info += talentDef.name + " " + def.talentLevel + "\n";
        }

        return info;
    }

    /// <summary>
    /// This ia a method that clients call so they can see how item instances are potentially affecting
    /// values. These values would all be of AttributeModifiers subclass hooks by extending the ModInfo
    /// structure with what ever values on a per use-case basis.
    /// </summary>
    public void modifyValue(AttributeModifierInfo modInfo)
    {
        // See if our stat is modified (or defaulted) by our item type.
        if (def.attEffects != null && def.attEffects.ContainsKey(modInfo.attId))
        {
            modInfo.applyMod(def.attEffects[modInfo.attId].amount);
        }

        // See if our runes modify the stat.
        if (runeDef != null && runeDef.attEffects.ContainsKey(modInfo.attId))
        {
            modInfo.applyMod(runeDef.attEffects[modInfo.attId].amount);
        }
    }

    /// <summary>
    /// Attach prefabs belonging to this item to the game model. Usually things like weapons, spells, and such.
    /// </summary>
    protected void attachEnhancementPrefabs(GameModel model)
    {
        if (!def.hasPrefabs())
        {
            return;
        }
    }

    /// <summary>
    /// Attach some material/prefabs to our game model. Should be called at start, or after an equipment change.
    /// </summary>
    public void updateEnhancementMaterials()
    {
    }

    /// <summary>
    /// This gets called by the encompassing item instance.
    /// </summary>
    protected void detachEnhancementPrefabs()
    {
    }
}
