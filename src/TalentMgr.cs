using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The talents an actor has trained, their cooldowns and the talent points still to spend. Passive
/// talents change attributes through the attribute effects of their trained level.
/// </summary>
public class TalentMgr : MonoBehaviour, AttributeModifier
{
	public static string PROP_TALENT_POINTS = "TalentPointsToSpend";
	public static string PROP_TALENT_COUNT = "TalentCount";

	public int talentPointsToSpend { get; set; }

	protected Dictionary<string, TalentInstance> dictTalents = new Dictionary<string, TalentInstance>();

	/// <summary>
	/// Never null for a known talent: one not trained yet is returned at rank 0, so its cooldown
	/// can still be tracked. Null for an unknown id.
	/// </summary>
	public TalentInstance getTalentInstance(string talentId)
	{
		TalentInstance ti;
		if(!dictTalents.TryGetValue(talentId, out ti)) {
			TalentDef def = TalentDefMgr.getTalentDef(talentId);
			if(def == null) return null;
			ti = new TalentInstance(def);
			dictTalents.Add(talentId, ti);
		}
		return ti;
	}

	public int getTalentRank(string talentId)
	{
		TalentInstance ti;
		if(dictTalents.TryGetValue(talentId, out ti)) {
			return ti.rank;
		}
		return 0;
	}

	/// <summary>
	/// Raises the talent one rank, up to its number of levels. Points are not spent here; the
	/// caller decides what training costs. Returns false at max rank or for an unknown talent.
	/// </summary>
	public bool increaseTalentRank(string talentId)
	{
		TalentInstance ti = getTalentInstance(talentId);
		if(ti == null || ti.isMaxRank()) {
			return false;
		}
		ti.rank++;
		return true;
	}

	public void modifyValue(AttributeModifierInfo modInfo)
	{
		foreach(TalentInstance ti in dictTalents.Values) {
			if(ti.rank < 1 || !ti.talentDef.isPassive()) continue;
			foreach(AttEffect attEffect in ti.getTalentLevel().listTalentEffects) {
				if(attEffect.attId == modInfo.attId) {
					modInfo.applyMod(attEffect.amount);
				}
			}
		}
	}

	public void clear()
	{
		dictTalents.Clear();
		talentPointsToSpend = 0;
	}

	protected string getBaseDataId(int index, string suffix)
	{
		return "Talent." + index + "." + suffix;
	}

	/// <summary>
	/// Only trained talents are written; cooldowns start over after a load.
	/// </summary>
	public void saveData(DataTable dt)
	{
		dt.setInt(PROP_TALENT_POINTS, talentPointsToSpend);
		int count = 0;
		foreach(TalentInstance ti in dictTalents.Values) {
			if(ti.rank < 1) continue;
			dt.setString(getBaseDataId(count, "id"), ti.talentDef.id);
			dt.setInt(getBaseDataId(count, "rank"), ti.rank);
			count++;
		}
		dt.setInt(PROP_TALENT_COUNT, count);
	}

	public void loadData(DataTable dt)
	{
		dictTalents.Clear();
		talentPointsToSpend = dt.getInt(PROP_TALENT_POINTS, 0);
		int count = dt.getInt(PROP_TALENT_COUNT, 0);
		for(int i = 0; i < count; i++) {
			TalentInstance ti = getTalentInstance(dt.getString(getBaseDataId(i, "id")));
			if(ti != null) {
				ti.rank = dt.getInt(getBaseDataId(i, "rank"), 1);
			}
		}
	}
}
