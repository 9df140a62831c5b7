using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An actor's attributes: base values set by class, level and spent points, plus the changes of
/// every registered AttributeModifier (inventory, talents, game effects) when a value is read.
/// Also holds the attribute points the actor has still to spend.
/// </summary>
public class AttributeMgr : MonoBehaviour
{
	public static string PROP_ATT_POINTS = "AttPointsToSpend";
	public static string PROP_ATT_COUNT = "AttCount";

	public int attributePointsToSpend { get; set; }

	protected Dictionary<Attribute.AttributeId, Attribute> dictAttributes = new Dictionary<Attribute.AttributeId, Attribute>();
	protected List<AttributeModifier> listModifiers = new List<AttributeModifier>();
	protected AttributeModifierInfo modInfo = new AttributeModifierInfo();

	/// <summary>
	/// A modifier is held once however often it is added.
	/// </summary>
	public void addModifier(AttributeModifier modifier)
	{
		if(!listModifiers.Contains(modifier)) {
			listModifiers.Add(modifier);
		}
	}

	/// <summary>
	/// An attribute never set reads as a base of 0.
	/// </summary>
	public Attribute getAttribute(Attribute.AttributeId attId)
	{
		Attribute att;
		if(!dictAttributes.TryGetValue(attId, out att)) {
			att = new Attribute(attId);
			att.setBase(0);
			dictAttributes.Add(attId, att);
		}
		return att;
	}

	public void setAttribute(Attribute.AttributeId attId, float val)
	{
		getAttribute(attId).setBase(val);
	}

	/// <summary>
	/// Base plus every modifier's change, truncated to a whole number. Example: base 12 with a ring
	/// of +3 reads 15. A modifier that zeroes the attribute makes it 0.
	/// </summary>
	public int getAttributeValue(Attribute.AttributeId attId)
	{
		modInfo.reset(attId);
		foreach(AttributeModifier modifier in listModifiers) {
			modifier.modifyValue(modInfo);
		}
		if(modInfo.isZero) {
			return 0;
		}
		return (int)(getAttribute(attId).getBaseValue() + modInfo.modValue);
	}

	public int getAttributeValueInt(Attribute.AttributeId attId)
	{
		return getAttributeValue(attId);
	}

	/// <summary>
	/// The points above offset, never below 0. Example: strength 14 from an offset of 10 gives 4,
	/// strength 8 gives 0.
	/// </summary>
	public int getAttributeValueIntFromOffset(Attribute.AttributeId attId, int offset)
	{
		int val = getAttributeValue(attId) - offset;
		if(val < 0) val = 0;
		return val;
	}

	/// <summary>
	/// The value read as a percent bonus: 25 gives a factor of 1.25, 0 gives 1.
	/// </summary>
	public float getAttributeValueAsPercentFactor(Attribute.AttributeId attId)
	{
		return 1.0f + getAttributeValue(attId) / 100.0f;
	}

	protected string getBaseDataId(int index, string suffix)
	{
		return "Att." + index + "." + suffix;
	}

	/// <summary>
	/// Writes the base values and unspent points; modifier changes are not saved, they come back
	/// with the inventory, talents and effects.
	/// </summary>
	public void saveData(DataTable dt)
	{
		dt.setInt(PROP_ATT_POINTS, attributePointsToSpend);
		dt.setInt(PROP_ATT_COUNT, dictAttributes.Count);
		int i = 0;
		foreach(KeyValuePair<Attribute.AttributeId, Attribute> entry in dictAttributes) {
			dt.setInt(getBaseDataId(i, "id"), (int)entry.Key);
			dt.setFloat(getBaseDataId(i, "base"), entry.Value.getBaseValue());
			i++;
		}
	}

	public void loadData(DataTable dt)
	{
		dictAttributes.Clear();
		attributePointsToSpend = dt.getInt(PROP_ATT_POINTS, 0);
		int count = dt.getInt(PROP_ATT_COUNT, 0);
		for(int i = 0; i < count; i++) {
			Attribute.AttributeId attId = (Attribute.AttributeId)dt.getInt(getBaseDataId(i, "id"));
			setAttribute(attId, dt.getFloat(getBaseDataId(i, "base")));
		}
	}
}
