using System;
using System.Collections.Generic;

/// <summary>
/// One attribute of an actor (a core stat, a combat bonus or a crafting skill) with its base value.
/// Changes from equipment, talents and effects are added on top by the AttributeMgr when read.
/// </summary>
public class Attribute
{
	/// <summary>
	/// Loops run from STRENGTH to the marker they need, so the order matters: the five core stats
	/// (STRENGTH to SPIRIT, also reached as INTELLIGENCE), then SPELL_POWER, the combat bonuses and
	/// last the crafting skills (LAST, LAST_ATTRIBUTE_ID and MAX_ID all mark the last one). Saves
	/// store the ids as numbers, so add new ones only before the markers' target moves.
	/// </summary>
	public enum AttributeId
	{
		// core stats
		STRENGTH,
		AGILITY,
		ENDURANCE,
		INTELLECT,
		SPIRIT,
		SPELL_POWER,

		// combat bonuses
		CRITICAL_CHANCE,
		PARRY_CHANCE,
		BLOCK_CHANCE,
		NATURAL_ARMOR,
		MAX_HEALTH_BONUS,
		MAX_MANA_BONUS,
		HEALTH_REGEN_BONUS,
		MANA_REGEN_BONUS,
		SINGLE_DAMAGE_BONUS,
		DUAL_DAMAGE_BONUS,
		TWO_HANDED_DAMAGE_BONUS,
		STAFF_DAMAGE_BONUS,
		GOLD_BONUS,

		// crafting skills
		COOKING,
		ALCHEMY,

		// markers
		INTELLIGENCE = SPIRIT,
		LAST = ALCHEMY,
		LAST_ATTRIBUTE_ID = ALCHEMY,
		MAX_ID = ALCHEMY
	}

	/// <summary>
	/// Display name and description of an attribute, as shown by the attribute panel and item info.
	/// </summary>
	public class AttInfo
	{
		public string name;
		public string desc;

		public AttInfo(string name, string desc)
		{
			this.name = name;
			this.desc = desc;
		}
	}

	/// <summary>
	/// One entry for every attribute from STRENGTH to LAST.
	/// </summary>
	public static Dictionary<AttributeId, AttInfo> attInfo = new Dictionary<AttributeId, AttInfo>()
	{
		{ AttributeId.STRENGTH, new AttInfo("Strength", "Raises melee damage and how much you can carry.") },
		{ AttributeId.AGILITY, new AttInfo("Agility", "Raises ranged and short blade damage and the chance of critical hits.") },
		{ AttributeId.ENDURANCE, new AttInfo("Endurance", "Raises maximum health.") },
		{ AttributeId.INTELLECT, new AttInfo("Intellect", "Lowers the mana cost of spells.") },
		{ AttributeId.SPIRIT, new AttInfo("Spirit", "Raises maximum mana.") },
		{ AttributeId.SPELL_POWER, new AttInfo("Spell Power", "Raises the power of spells.") },
		{ AttributeId.CRITICAL_CHANCE, new AttInfo("Critical Chance", "Percent chance of a critical hit.") },
		{ AttributeId.PARRY_CHANCE, new AttInfo("Parry Chance", "Percent chance to parry a melee attack.") },
		{ AttributeId.BLOCK_CHANCE, new AttInfo("Block Chance", "Percent chance to block an attack with a shield.") },
		{ AttributeId.NATURAL_ARMOR, new AttInfo("Armor", "Armor added to that of worn items.") },
		{ AttributeId.MAX_HEALTH_BONUS, new AttInfo("Health", "Added to maximum health.") },
		{ AttributeId.MAX_MANA_BONUS, new AttInfo("Mana", "Added to maximum mana.") },
		{ AttributeId.HEALTH_REGEN_BONUS, new AttInfo("Health Regeneration", "Percent added to health regeneration.") },
		{ AttributeId.MANA_REGEN_BONUS, new AttInfo("Mana Regeneration", "Percent added to mana regeneration.") },
		{ AttributeId.SINGLE_DAMAGE_BONUS, new AttInfo("One-Handed Damage", "Added to the damage of a single one-handed weapon.") },
		{ AttributeId.DUAL_DAMAGE_BONUS, new AttInfo("Dual Wield Damage", "Added to the damage when wielding two weapons.") },
		{ AttributeId.TWO_HANDED_DAMAGE_BONUS, new AttInfo("Two-Handed Damage", "Added to the damage of two-handed weapons.") },
		{ AttributeId.STAFF_DAMAGE_BONUS, new AttInfo("Staff Damage", "Added to the damage of staves.") },
		{ AttributeId.GOLD_BONUS, new AttInfo("Gold Find", "Percent more gold found in loot.") },
		{ AttributeId.COOKING, new AttInfo("Cooking", "Skill at cooking food at a fire.") },
		{ AttributeId.ALCHEMY, new AttInfo("Alchemy", "Skill at brewing potions at a work table.") }
	};

	public AttributeId id;
	protected float baseValue;

	public Attribute(AttributeId id)
	{
		this.id = id;
	}

	/// <summary>
	/// The name is matched without regard to case, so "strength" gives STRENGTH. An unknown or
	/// empty name throws, the way a bad value in the data files should.
	/// </summary>
	public static AttributeId convertAttributeId(string s)
	{
		return (AttributeId)Enum.Parse(typeof(AttributeId), s.Trim(), true);
	}

	public float getBaseValue()
	{
		return baseValue;
	}

	public void setBase(float val)
	{
		baseValue = val;
	}

	public void modifyBase(float amount)
	{
		baseValue += amount;
	}
}
