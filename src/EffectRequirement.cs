using System;

/// <summary>
/// What an actor needs at the moment a talent is used: a weapon in hand (any, melee or ranged) or a
/// shield.
/// </summary>
public class EffectRequirement
{
	public enum RequirementType
	{
		WEAPON,
		MELEE_WEAPON,
		RANGED_WEAPON,
		SHIELD
	}

	public RequirementType type;

	public EffectRequirement(RequirementType type)
	{
		this.type = type;
	}

	/// <summary>
	/// Not case-sensitive; an unknown name throws.
	/// </summary>
	public static RequirementType convertTypeName(string s)
	{
		return (RequirementType)Enum.Parse(typeof(RequirementType), s.Trim(), true);
	}

	public bool isWeaponRequirement()
	{
		return type != RequirementType.SHIELD;
	}

	/// <summary>
	/// Looks at what the actor has equipped: a melee weapon in either hand, a ranged one in the
	/// primary hand.
	/// </summary>
	public bool isMet(GameActor actor)
	{
		ItemInstance primary = actor.inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		ItemInstance secondary = actor.inventory.getEquippedItem(Inventory.EquipSlot.SECONDARY);
		bool melee = (primary != null && primary.def.isMeleeWeapon()) || (secondary != null && secondary.def.isMeleeWeapon());
		bool ranged = primary != null && primary.def.isRangedWeapon();
		switch (type)
		{
		case RequirementType.WEAPON:
			return melee || ranged;
		case RequirementType.MELEE_WEAPON:
			return melee;
		case RequirementType.RANGED_WEAPON:
			return ranged;
		}
		return isShield(secondary) || isShield(actor.inventory.getEquippedItem(Inventory.EquipSlot.SHIELD));
	}

	protected static bool isShield(ItemInstance item)
	{
		return item != null && item.def.type == ItemDef.ItemType.SHIELD;
	}

	/// <summary>
	/// The message shown to the player when the requirement is not met.
	/// </summary>
	public string getFailMessage()
	{
		switch (type)
		{
		case RequirementType.MELEE_WEAPON:
			return "You need a melee weapon.";
		case RequirementType.RANGED_WEAPON:
			return "You need a ranged weapon.";
		case RequirementType.SHIELD:
			return "You need a shield.";
		}
		return "You need a weapon.";
	}
}
