using System;

/// <summary>
/// What a character needs before a talent can be learned: another talent (sData) trained to rank
/// nData.
/// </summary>
public class CharacterRequirement
{
	public enum RequirementType
	{
		TALENT
	}

	public RequirementType type;
	public string sData;
	public int nData;

	public CharacterRequirement(RequirementType type, string sData, int nData)
	{
		this.type = type;
		this.sData = sData;
		this.nData = nData;
	}

	/// <summary>
	/// Not case-sensitive; an unknown name throws.
	/// </summary>
	public static RequirementType convertTypeName(string s)
	{
		return (RequirementType)Enum.Parse(typeof(RequirementType), s.Trim(), true);
	}
}
