/// <summary>
/// Base of the definitions loaded from the game's data files (items, loot, npcs, quests, dialog).
/// </summary>
[System.Serializable]
public class DataDef
{
	public DataDef()
	{
	}
}
