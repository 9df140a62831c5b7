using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Counts what the player has done (kills per NPC, dialogs seen, chests looted, switches used,
/// flags) and unlocks the game's achievements when their counts are reached. Unlocks are reported
/// to the platform's social service; a report it refuses stays pending and is sent again with the
/// next report. Counts, unlocks and pending reports are kept with the player's data.
/// </summary>
public class AchievementMgr : MonoBehaviour
{
	public enum AchType
	{
		KILL,
		DIALOG,
		LOOT,
		SWITCH,
		FLAG,
	}

	/// <summary>
	/// One unlockable achievement: reached when the counter reaches target. A counter ending in "_"
	/// counts how many different entries of that kind exist (e.g. chests looted).
	/// </summary>
	public class AchievementInfo
	{
		public string id;
		public string name;
		public string counterId;
		public int target;

		public AchievementInfo(string id, string name, string counterId, int target)
		{
			this.id = id;
			this.name = name;
			this.counterId = counterId;
			this.target = target;
		}
	}

	public static string COUNTER_PLAYER_KILLS = "PLAYER_KILLS";

	public static AchievementInfo[] achievements = new AchievementInfo[] {
		new AchievementInfo("ACH_FIRST_BLOOD", "First Blood", COUNTER_PLAYER_KILLS, 1),
		new AchievementInfo("ACH_WARRIOR", "Warrior", COUNTER_PLAYER_KILLS, 25),
		new AchievementInfo("ACH_SLAYER", "Slayer", COUNTER_PLAYER_KILLS, 100),
		new AchievementInfo("ACH_BANDIT_BANE", "Bandit Bane", "KILL_Bandit", 10),
		new AchievementInfo("ACH_CRYPT_CLEANER", "Crypt Cleaner", "KILL_SkeletonSwarm", 9),
		new AchievementInfo("ACH_TREASURE_HUNTER", "Treasure Hunter", "LOOT_", 10),
		new AchievementInfo("ACH_CONVERSATIONALIST", "Conversationalist", "DIALOG_", 25),
	};

	public static bool isSocialActive = false;

	protected static string PROP_ACH_COUNT = "AchCount";
	protected static string PROP_ACH_UNLOCKED = "AchUnlocked";
	protected static string PROP_ACH_PENDING = "AchPending";

	protected Dictionary<string, int> dictCounts = new Dictionary<string, int>();
	protected List<string> listUnlocked = new List<string>();
	protected List<string> listPendingReports = new List<string>();

	void Awake()
	{
		dictCounts = new Dictionary<string, int>();
		listUnlocked = new List<string>();
		listPendingReports = new List<string>();
	}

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
		if(dictCounts.TryGetValue(id, out count)) return count;
		return 0;
	}

	/// <summary>
	/// Marks the entry as done at least once; an entry already counted is not raised again.
	/// </summary>
	public void ensureAchievement(string id)
	{
		if(!Util.isValid(id)) return;
		if(getCount(id) < 1) {
			dictCounts[id] = 1;
			checkUnlocks();
		}
	}

	public void incrementAchievement(string id)
	{
		if(!Util.isValid(id)) return;
		dictCounts[id] = getCount(id) + 1;
		checkUnlocks();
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

	protected int getCounterValue(string counterId)
	{
		if(counterId.EndsWith("_")) {
			int n = 0;
			foreach(KeyValuePair<string, int> entry in dictCounts) {
				if(entry.Key.StartsWith(counterId) && entry.Value > 0) n++;
			}
			return n;
		}
		return getCount(counterId);
	}

	protected void checkUnlocks()
	{
		foreach(AchievementInfo info in achievements) {
			if(!listUnlocked.Contains(info.id) && getCounterValue(info.counterId) >= info.target) {
				unlock(info);
			}
		}
	}

	protected void unlock(AchievementInfo info)
	{
		listUnlocked.Add(info.id);
		Debug.Log("Achievement unlocked: " + info.name);
		if(GameEventLog.instance != null) {
			GameEventLog.instance.onGameEvent("Achievement unlocked: " + info.name);
		}
		if(!listPendingReports.Contains(info.id)) {
			listPendingReports.Add(info.id);
		}
		reportPending();
	}

	/// <summary>
	/// Sends every pending unlock to the social service; each stays pending until the service
	/// accepts it.
	/// </summary>
	public void reportPending()
	{
		foreach(string id in listPendingReports.ToArray()) {
			string achievementId = id;
			Social.ReportProgress(achievementId, 100.0, (bool success) => {
				if(success) {
					listPendingReports.Remove(achievementId);
				}else{
					Debug.Log("Achievement report refused: " + achievementId);
				}
			});
		}
	}

	public void clear()
	{
		dictCounts.Clear();
		listUnlocked.Clear();
		listPendingReports.Clear();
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
		dt.setDataStringList(PROP_ACH_UNLOCKED, new DataStringList(listUnlocked));
		dt.setDataStringList(PROP_ACH_PENDING, new DataStringList(listPendingReports));
	}

	public void loadData(DataTable dt)
	{
		clear();
		int count = dt.getInt(PROP_ACH_COUNT, 0);
		for(int i = 0; i < count; i++) {
			string id = dt.getString(getBaseDataId(i, "id"));
			if(Util.isValid(id)) {
				dictCounts[id] = dt.getInt(getBaseDataId(i, "count"), 0);
			}
		}
		listUnlocked.AddRange(dt.getDataStringList(PROP_ACH_UNLOCKED));
		listPendingReports.AddRange(dt.getDataStringList(PROP_ACH_PENDING));
	}
}
