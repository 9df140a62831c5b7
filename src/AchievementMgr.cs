using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Counts what the player has done (kills per NPC, kills the player took part in, dialogs seen,
/// chests looted, switches used, flags, cut scenes played). The counts are kept with the player's
/// data.
/// </summary>
public class AchievementMgr : MonoBehaviour
{
	public enum AchType
	{
		KILL,
		DIALOG,
		LOOT,
		SWITCH,
	}

	public static string COUNTER_PLAYER_KILLS = "PLAYER_KILLS";

	public static bool isSocialActive = false;

	protected static string PROP_ACH_COUNT = "AchCount";

	protected Dictionary<string, int> dictCounts = new Dictionary<string, int>();

	/// <summary>
	/// Example: KILL and "Bandit" give "KILL_Bandit".
	/// </summary>
	public static string getAchievementUniqueId(AchType type, string id)
	{
		return type.ToString() + "_" + id;
	}

	public int getCount(string id)
	{
		int count;
		dictCounts.TryGetValue(id, out count);
		return count;
	}

	/// <summary>
	/// Marks the entry as done at least once; an entry already counted is not raised again.
	/// </summary>
	public void ensureAchievement(string id)
	{
		if(!Util.isValid(id)) return;
		if(getCount(id) < 1) {
			dictCounts[id] = 1;
		}
	}

	public void incrementAchievement(string id)
	{
		dictCounts[id] = getCount(id) + 1;
	}

	public bool verifyAchievement(string id)
	{
		return verifyAchievement(id, 1);
	}

	/// <summary>
	/// True when the entry has been counted at least count times.
	/// </summary>
	public bool verifyAchievement(string id, int count)
	{
		if(id == null) return false;
		return getCount(id) >= count;
	}

	/// <summary>
	/// A kill the player took part in.
	/// </summary>
	public void onNpcKilled(string npcId)
	{
		incrementAchievement(COUNTER_PLAYER_KILLS);
	}

	public void clear()
	{
		dictCounts.Clear();
	}

	protected string getBaseDataId(int index, string suffix)
	{
		return "Ach." + index + "." + suffix;
	}

	public void saveData(DataTable dt)
	{
		dt.setInt(PROP_ACH_COUNT, dictCounts.Count);
		int i = 0;
		foreach(KeyValuePair<string, int> entry in dictCounts) {
			dt.setString(getBaseDataId(i, "id"), entry.Key);
			dt.setInt(getBaseDataId(i, "count"), entry.Value);
			i++;
		}
	}

	public void loadData(DataTable dt)
	{
		clear();
		int count = dt.getInt(PROP_ACH_COUNT, 0);
		for(int i = 0; i < count; i++) {
			dictCounts[dt.getString(getBaseDataId(i, "id"))] = dt.getInt(getBaseDataId(i, "count"), 0);
		}
	}
}
