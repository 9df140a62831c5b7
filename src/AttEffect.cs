/// <summary>
/// A change to one attribute while an item is equipped or a talent level applies, e.g. +2
/// STRENGTH.
/// </summary>
public class AttEffect
{
	public Attribute.AttributeId attId;
	public float amount;

	public AttEffect(Attribute.AttributeId attId, float amount)
	{
		this.attId = attId;
		this.amount = amount;
	}
}
