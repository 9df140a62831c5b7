using UnityEngine;

/// <summary>
/// A talent as one actor has it: the rank trained (0 for not trained) and its cooldown, timed in
/// game seconds like an item's.
/// </summary>
public class TalentInstance
{
	public TalentDef talentDef;
	public int rank;

	/// <summary>
	/// Game time of the last use; far in the past so a new talent is ready.
	/// </summary>
	public float gameTimeReset = -9999;

	public TalentInstance(TalentDef talentDef)
	{
		this.talentDef = talentDef;
	}

	/// <summary>
	/// The level of the trained rank, or the first level when untrained.
	/// </summary>
	public TalentLevel getTalentLevel()
	{
		if(talentDef.talentLevels.Count == 0) return null;
		int index = Mathf.Clamp(rank - 1, 0, talentDef.talentLevels.Count - 1);
		return talentDef.talentLevels[index];
	}

	public bool isMaxRank()
	{
		return rank >= talentDef.talentLevels.Count;
	}

	/// <summary>
	/// The talent's cooldown scaled by the rank's cooldown factor. Example: 10 s at factor 0.8 is 8 s.
	/// </summary>
	public float getCooldown()
	{
		TalentLevel tl = getTalentLevel();
		if(tl == null) return talentDef.timeCooldown;
		return talentDef.timeCooldown * tl.cooldownFactor;
	}

	public float gameTimeReady
	{
		get { return gameTimeReset + getCooldown(); }
	}

	/// <summary>
	/// Strictly after the ready time, as for items.
	/// </summary>
	public bool isReady()
	{
		if(MyGameMgr.gameTimeSeconds > gameTimeReady) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Starts the cooldown now.
	/// </summary>
	public void reset()
	{
		gameTimeReset = MyGameMgr.gameTimeSeconds;
	}
}
