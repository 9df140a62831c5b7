using System.Collections.Generic;

/// <summary>
/// One rank of a talent: factors applied to the talent's power, duration, cooldown, costs and data,
/// the level of its chained effect, and the attribute effects it gives.
/// </summary>
public class TalentLevel
{
	public TalentDef talentDef;
	public float powerFactor = 1f;
	public float durationFactor = 1f;
	public float cooldownFactor = 1f;
	public float costFactor = 1f;
	public float dataFactor = 1f;
	public int chainEffectLevel = 1;
	public List<AttEffect> listTalentEffects = new List<AttEffect>();

	public TalentLevel(TalentDef talentDef)
	{
		this.talentDef = talentDef;
	}

	/// <summary>
	/// The talent's mana cost scaled by this level, truncated; e.g. 10 at factor 1.5 gives 15.
	/// </summary>
	public int getManaCost()
	{
		return (int)(talentDef.manaCost * costFactor);
	}

	public int getHealthCost()
	{
		return (int)(talentDef.healthCost * costFactor);
	}
}
