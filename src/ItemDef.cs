using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Groups one prefab's info together into a class for easier handling.  Why not extract into a class file?
/// Because it is part and parcel to how the item def uses it, it wouldn't make much sense to have it outside
/// of the item def.
/// </summary>
public class PrefabDef
{
    public string prefabName;
    public string mountName;

    public PrefabDef(string prefabName, string mountName)
    {
        this.prefabName = prefabName;
        this.mountName = mountName;
    }
}

/// <summary>
/// Same approach is taken as the PrefabDef into how the ItemDef handles what information, but this
/// time it is about defining materials that need to be applied to the parent GameModel.
/// </summary>
public class MaterialDef
{
    public string matName;
    public int index;

    public MaterialDef(string matName, int index)
    {
        this.matName = matName;
        this.index = index;
    }

    /// <summary>
    /// Some materials do not need to have matching parts set (i.e. they are full prebaked texture materials, for example)
    /// so we handle that boolean case here rather than (less elegant) in the just in the GameModel and/or
    /// other calling using objects.
    /// </summary>
    public bool isMaterialSet()
    {
        // An index of -1 marks a material that needs no part matching.
        if (index == -1)
        {
            return true;
        }

        return false;
    }
}

/// <summary>
/// A "definition" of an item, that can then be instanced multiple times (a la prototype pattern).
/// 
/// An item wraps concepts like type (armor, weapon), but also behavior such as activated effects when one of these
/// items are equipped.
/// 
/// Examples of item DEFS include types, weapons (armor, weapons, shields, sheilds, minerals, etc), and item prefabs
/// that can be equipped and removed.  With this in mind, besides categories, there could also be a need for 
/// Prefabs, attached-type behavior as well.
/// </summary>
public class ItemDef : DataDef
{
    //--------------------------------------------------------------------------------------

    /// <summary>
    /// Class-level enums.
    /// </summary>
    public enum ItemCategory
    {
        WEAPON,
        ARMOR,
        OTHER,
        EQUIPPED_ALL,
        EQUIPPED_WEAPONS
    }

    /// <summary>
    /// Brand of item rarity.
    /// </summary>
    public enum ItemGrade
    {
        GRADE0,
        GRADE1,
        GRADE2,
        GRADE3,
        GRADE4,
        GRADE5
    }

    /// <summary>
    /// Types of item defs in this game.  Do not change the order of any that currently exist,
    /// as some game code may use the enum IDs in their logic.  If you add more, please add 
    /// the new ones only to the end of the list and then only if you absolutely have to, as
    /// it is best to change only when the universe is not expanding (i.e. Big Bang), so as
    /// to prevent catastrophic gravity collapse when the cosmic webs of ... whatever.
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// Range checks in isArmor and getCategory depend on this order, so keep existing values in
        /// place and add new ones only before LAST.
        /// </summary>
        GENERIC,

        // weapons
        SIMPLE_WEAPON,
        SHORT_BLADE,
        LONG_BLADE,
        TWO_HANDED_BLADE,
        AXE,
        BLUNT,
        STAFF,           // blunt with more radius but less range
        BOW,
        STAFF_RANGED,         // throwing knives, spears, etc
        NATURAL,         // fists, spikes, claws, etc
        WEAPON_RESERVED10,

        ARROWS,
        BOLTS,

        // armor
        LIGHT_ARMOR,
        MEDIUM_ARMOR,
        HEAVY_ARMOR,
        ARMOR_RESERVED16,

        SHIELD,
        POISON,
        CLOAK,
        RUNE,
        SPELL,
        JEWELRY,
        PLANT,
        STONE,
        KEY,
        GEM,
        BOOK,
        FURNITURE,
        FOOD,
        RING,

        // Add more here.

        LAST
    }

    //--------------------------------------------------------------------------------------

    /// <summary>
    /// All of our different data def attributes that make up the "unique" identity of this def.
    /// </summary>
    public string id;
    public string name;
    public ItemType type;
    public Inventory.EquipSlot slot = Inventory.EquipSlot.NONE;
    public ItemGrade grade;
    public float speed;
    public bool twoHanded = false;
    public string iconName = null;
    public float weight;
    public int stackSize = 1;
    /// <summary>
    /// Used only for items that are neither weapons nor armor.
    /// </summary>
    public int myGoldValue = 0;                                 // Overrides the computed gold value, if set.
    public string questId = null;
    public string data;
    public int charges = -1;

    // Either a look "power" for food, or raw damage value for a weapon.
    public float power = 1;
    public float variance = 0.25f;
    public float range = 2.5f;                                  // Used for range weapons.
    public GameEventMgr.DamageType damageType;
    public int cooldownSeconds = 4;

    /// <summary>
    /// Data to suppoert the activation of temporary talents such as spells, enchantements, potions, etc.
    /// A weaon or item can both have an attribute effect and a talent that is activated.
    /// </summary>
    public string talentId;
    public int talentLevel;

    /// <summary>
    /// Support enforcement of attribute/value minimum requirements so a character builds a more "real world" RPG character.
    /// </summary>
    public Attribute.AttributeId attReqId;
    public int attReqValue = 0;

    /// <summary>
    /// Prefabs defined for this item instance.
    /// </summary>
    public List<PrefabDef> prefabDefs;

    /// <summary>
    /// Fine tuned material information for this item.
    /// </summary>
    public List<MaterialDef> matDefs;

    /// <summary>
    /// Attributes are effected by equipping this item.
    /// </summary>
    public Dictionary<Attribute.AttributeId, AttEffect> attEffects = new Dictionary<Attribute.AttributeId, AttEffect>();

    //--------------------------------------------------------------------------------------

    public ItemDef(string defId, string name, ItemType type, ItemGrade grade)
    {
        this.id = defId;
        this.name = name;
        this.type = type;
        this.grade = grade;
    }

    public static ItemType convertItemType(String s) 
    {
        // Enum.Parse is case-sensitive here and throws on an unknown name.
        return (ItemType) Enum.Parse(typeof(ItemType), s); 
    }

    public static ItemGrade convertItemGrade(String s) 
    {
        // Grades are parsed as numbers, so "3" gives GRADE3; a non-number throws.
        return (ItemGrade) int.Parse(s);
    }

    /// <summary>
    /// This is how we get the ui icon out to the item list in the Inventory menu.  Once
    /// we have the proper atlas set up, it will be selectable from a .xml file of some sort.
    /// </summary>
    public Texture getGuiIconTexture()
    {
        if (iconName == null)
        {
            return null;
        }

        return Resources.Load(ItemDefMgr.RESOURCE_BASE_ICONS + iconName) as Texture;
    }

    /// <summary>
    /// Does this item definition provide prefabs for equipping?
    /// </summary>
    public bool hasPrefabs()
    {
        if (prefabDefs == null) 
        {
            return false;
        }

        // Head items never report prefabs, even when some are defined.
        if (slot == Inventory.EquipSlot.HEAD) 
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Return true/false if this definition is stackable.  Default is false.
    /// </summary>
    public bool isStackable()
    {
        if (stackSize > 1)
        {
            return true;
        }

        return false;
    }

    public bool isWeapon()
    {
        if (isMeleeWeapon()) 
        {
            return true;
        }

        if (isRangedWeapon())
        {
            return true;
        }

        return false;
    }

    public bool isMeleeWeapon()
    {
        if (type == ItemType.SIMPLE_WEAPON) 
        {
            return true;
        }
        else if (type == ItemType.SHORT_BLADE) 
        {
            return true;
        }
        else if (type == ItemType.LONG_BLADE) 
        {
            return true;
        }
        else if (type == ItemType.TWO_HANDED_BLADE) 
        {
            return true;
        }
        else if (type == ItemType.AXE) 
        {
            return true;
        }
        else if (type == ItemType.BLUNT)
        {
            return true;
        }
        else if (type == ItemType.STAFF)
        {
            return true;
        }
        else if (type == ItemType.NATURAL)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only bows count as ranged; STAFF_RANGED, arrows and bolts are neither melee nor ranged.
    /// </summary>
    public bool isRangedWeapon()
    {
        if (type == ItemType.BOW)
        {
            return true;
        }

        return false;
    }

    public bool isNatural()
    {
        if (type == ItemType.NATURAL)
        {
            return true;
        }

        return false;
    }

    public bool isArmor()
    {
        // This range covers the three armor types, the reserved slot and SHIELD.
        if (type >= ItemType.LIGHT_ARMOR && type <= ItemType.SHIELD)
        {
            return true;
        }

        return false;
    }

    public virtual int getGoldValue()
    {
        if (isWeapon()) 
        {
            // A weapon with power 5 is worth 100; armor with power 5 is worth 200. myGoldValue
            // does not apply to either.
            return (int) (power * 20);
        }
        else if (isArmor()) 
        {
            return (int) (power * 40); 
        }
        else if (myGoldValue > 0) 
        {
            return myGoldValue;
        }
        else
        {
            float goldFactor = 0;

            if (type == ItemType.FURNITURE) 
            {
                // Furniture is valued by weight, so a weight of 2 gives 100.
                return (int) (weight * 50);
            }
            else if (type == ItemType.FOOD) 
            {
                goldFactor = power;
            }
            else 
            {
                goldFactor = 10 * power;
            }

            // Light items are worth more: power 1 and weight 2 gives 10 * 5 = 50. A weight of 0
            // gets no weight adjustment and is valued as goldFactor * 10.
            if (weight == 0)
            {
                return (int) (goldFactor * 10);
            }

            return (int) (goldFactor * (10 / weight));
        }
    }

    /// <summary>
    /// Return a flag saing whether or not this item can be a player link (and activated when wielded).
    /// </summary>
    public bool isLinkable()
    {
        // Weapons can always be linked; poisons and runes never, even with a talent; other items
        // only if they have a talent.
        if (isWeapon())
        {
            return true;
        }
        else if (type == ItemType.POISON)
        {
            return false;
        }
        else if (type == ItemType.RUNE)
        {
            return false;
        }
        else if (hasTalentActivation())
        {
            return true;
        }
        else 
        {
            return false;
        }
    }

    /// <summary>
    /// See if this item is destroyable; is it associated with an existing quest? If so, player 
    /// should not be able to destroy the associated inventory item.
    /// </summary>
    public bool isDestroyable()
    {
        if (questId == null)
        {
            return true;
        }

        // Quest items can be destroyed before their quest starts and after it ends, but not while
        // it is in progress.
        if (PlayerDataMgr.instance.questMgr.isStarted(questId) && !PlayerDataMgr.instance.questMgr.isComplete(questId)) 
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// This is the main difference between DEF implementatioins.
    /// </summary>
    public virtual ItemInstance createItemInstance()
    {
        ItemInstance itemInstance = new ItemInstance(this);

        return itemInstance;
    }

    /// <summary>
    /// Return the itemcategory ro here whether it belongs in the Inventory lists, and which one.
    /// </summary>
    public ItemCategory getCategory()
    {
        // Arrows and bolts fall in the weapon range, so they count as WEAPON here though isWeapon
        // is false for them.
        if(type >= ItemType.SIMPLE_WEAPON && type <= ItemType.BOLTS)
        {
            return ItemCategory.WEAPON;
        }
        else if (type >= ItemType.LIGHT_ARMOR && type <= ItemType.SHIELD)
        {
            return ItemCategory.ARMOR;
        }
        else
        {
            return ItemCategory.OTHER;
        }
    }

    /// <summary>
    /// Define a prefab that will be loaded and either equipped, or that has a smart solver to "figure out" how to equip it
    /// to a character.  Once we are dealing with real models and rigging, that will be easier to determine the process of setting this up.
    /// Possibilities here are headgear, or other custom items that don't have a fixed mount location.  Bare minimum is
    /// the prefab, which in our rudimentary implementation right now, needs a "toString()" method that will return the id.
    /// </summary>
    public void addPrefabDef(string prefabName, string mountName)
    {
        if (prefabDefs == null)
        {
            prefabDefs = new List<PrefabDef>();
        }

        PrefabDef prefab = new PrefabDef(prefabName, mountName);
        prefabDefs.Add(prefab);
    }

    /// <summary>
    /// Add an att/value effect to this item definition.
    /// </summary>
    public void addAttributEffect(Attribute.AttributeId attId, float amount)
    {
        if (attEffects == null)
        {
            attEffects = new Dictionary<Attribute.AttributeId, AttEffect>();
        }

        AttEffect effect = new AttEffect(attId, amount);
        // Dictionary.Add throws if the same attribute is added twice to one def.
        attEffects.Add(attId, effect);
    }

    /// <summary>
    /// Add a material to change, and any associated index (needed to make sure the materials are applied to the correct mesh
    /// in the case where there are multiple meshes found in the prefabs, all having the same material applied (i.e. 
    /// this is the case for any equipped prefab that we want to change the color of, but is still only to be nonstatic
    /// and override only the first prefab's assigned material when it is added/attached to the character).
    /// </summary>
    public void addMaterialDef(string matName, int index)
    {
        if (matDefs == null)
        {
            matDefs = new List<MaterialDef>();
        }

        MaterialDef mat = new MaterialDef(matName, index);
        matDefs.Add(mat);
    }

    /// <summary>
    /// See if this Def allows attaching an enchantment talent when used.
    /// </summary>
    public bool hasTalentActivation()
    {
        if (Util.isValid(talentId)) 
        {
            return true;
        }

        return false;
    }
}
