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
	/// Looks at what the actor has equipped.
	/// </summary>
	public bool isMet(GameActor actor)
	{
		if (actor == null || actor.inventory == null)
		{
			return false;
		}
		ItemInstance primary = actor.inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		ItemInstance secondary = actor.inventory.getEquippedItem(Inventory.EquipSlot.SECONDARY);
		switch (type)
		{
		case RequirementType.WEAPON:
			return isWeapon(primary, false, true) || isWeapon(primary, true, false) || isWeapon(secondary, false, true);
		case RequirementType.MELEE_WEAPON:
			return isWeapon(primary, false, true) || isWeapon(secondary, false, true);
		case RequirementType.RANGED_WEAPON:
			return isWeapon(primary, true, false);
		case RequirementType.SHIELD:
			return isShield(secondary) || isShield(actor.inventory.getEquippedItem(Inventory.EquipSlot.SHIELD));
		}
		return false;
	}

	protected static bool isWeapon(ItemInstance item, bool ranged, bool melee)
	{
		if (item == null || item.def == null)
		{
			return false;
		}
		return (ranged && item.def.isRangedWeapon()) || (melee && item.def.isMeleeWeapon());
	}

	protected static bool isShield(ItemInstance item)
	{
		return item != null && item.def != null && item.def.type == ItemDef.ItemType.SHIELD;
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
