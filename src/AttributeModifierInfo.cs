/// <summary>
/// The attribute being read and the sum of the changes the modifiers apply to it. A modifier that
/// sets isZero makes the attribute read as 0 whatever its base and other changes.
/// </summary>
public class AttributeModifierInfo
{
	public Attribute.AttributeId attId;
	public float modValue;
	public bool isZero;

	public void reset(Attribute.AttributeId attId)
	{
		this.attId = attId;
		modValue = 0;
		isZero = false;
	}

	/// <summary>
	/// Adds one modifier's amount; negative amounts lower the attribute.
	/// </summary>
	public void applyMod(float amount)
	{
		modValue += amount;
	}
}
