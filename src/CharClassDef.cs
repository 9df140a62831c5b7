using System.Collections.Generic;

/// <summary>
/// A character class the player can choose (e.g. Warrior): its name, description and the talent
/// groups (ability groups) it gives access to.
/// </summary>
public class CharClassDef
{
	public string id;
	public string name;
	public List<string> abilityGroups = new List<string>();
	protected Dictionary<string, string> dictTextDesc = new Dictionary<string, string>();

	public CharClassDef(string id, string name)
	{
		this.id = id;
		this.name = name;
	}

	/// <summary>
	/// Dictionary.Add throws if this language already has text.
	/// </summary>
	public void setTextDesc(string language, string txt)
	{
		dictTextDesc.Add(language, txt);
	}

	public string getTextDesc()
	{
		return LanguageMgr.getString(getTextDesc(LanguageMgr.currentLanguage));
	}

	/// <summary>
	/// Falls back to English and then to null.
	/// </summary>
	public string getTextDesc(string lang)
	{
		if (dictTextDesc.ContainsKey(lang))
		{
			return dictTextDesc[lang];
		}
		if (dictTextDesc.ContainsKey(LanguageMgr.ENGLISH))
		{
			return dictTextDesc[LanguageMgr.ENGLISH];
		}
		return null;
	}
}
