using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Reputation between factions: one rating per pair of factions, the same both ways, from -100 to
/// 100. A pair at or below HOSTILE_RATING is hostile. The ratings start from the world's defaults
/// (monsters hate the player and the law) and are saved with the player's data.
/// </summary>
public class FactionMgr : MonoBehaviour
{
	public enum FactionId
	{
		NONE,
		PLAYER,
		TARYN_RIDGE_LAW,
		CALLAHEIM_LAW,
		ELVEN_LAW,
		TARYN_RIDGE,
		CALLAHEIM,
		ELVEN,
		BANDIT,
		GOBLIN,
		UNDEAD,
		TROLL,
		MONSTER,
		LAST
	}

	public static int MIN_RATING = -100;
	public static int MAX_RATING = 100;
	public static int HOSTILE_RATING = -50;
	public static float WITNESS_RANGE = 15;

	protected static string PROP_FACTION_PREFIX = "Faction.";

	public static FactionMgr instance;

	protected Dictionary<int, int> dictRatings = new Dictionary<int, int>();

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Case-sensitive enum name; anything else is NONE.
	/// </summary>
	public static FactionId convertFactionId(string s)
	{
		for(FactionId i = FactionId.NONE; i < FactionId.LAST; i++) {
			if(i.ToString() == s) return i;
		}
		return FactionId.NONE;
	}

	/// <summary>
	/// The name the player reads in messages; empty for factions that have none (monsters, the
	/// player, none).
	/// </summary>
	public static string getFactionDesc(FactionId id)
	{
		switch(id) {
		case FactionId.TARYN_RIDGE_LAW: return "the Taryn Ridge Guard";
		case FactionId.CALLAHEIM_LAW: return "the Callaheim Guard";
		case FactionId.ELVEN_LAW: return "the Elven Guard";
		case FactionId.TARYN_RIDGE: return "Taryn Ridge";
		case FactionId.CALLAHEIM: return "Callaheim";
		case FactionId.ELVEN: return "the Elves";
		}
		return string.Empty;
	}

	public static bool isMonsterFaction(FactionId id)
	{
		return id == FactionId.BANDIT || id == FactionId.GOBLIN || id == FactionId.UNDEAD || id == FactionId.TROLL || id == FactionId.MONSTER;
	}

	public static bool isCivilFaction(FactionId id)
	{
		return id == FactionId.PLAYER || (id >= FactionId.TARYN_RIDGE_LAW && id <= FactionId.ELVEN);
	}

	protected static int getKey(FactionId a, FactionId b)
	{
		int lo = Math.Min((int)a, (int)b);
		int hi = Math.Max((int)a, (int)b);
		return lo * 1000 + hi;
	}

	/// <summary>
	/// Monsters start at -100 with the player and the civil factions, everything else at 0.
	/// </summary>
	public static int getDefaultRating(FactionId a, FactionId b)
	{
		if((isMonsterFaction(a) && isCivilFaction(b)) || (isMonsterFaction(b) && isCivilFaction(a))) {
			return MIN_RATING;
		}
		return 0;
	}

	/// <summary>
	/// Back to the default ratings, as for a new game.
	/// </summary>
	public void reset()
	{
		dictRatings.Clear();
	}

	public int getFactionRating(FactionId a, FactionId b)
	{
		int rating;
		if(dictRatings.TryGetValue(getKey(a, b), out rating)) {
			return rating;
		}
		return getDefaultRating(a, b);
	}

	public void setFactionRating(FactionId a, FactionId b, int rating)
	{
		dictRatings[getKey(a, b)] = Mathf.Clamp(rating, MIN_RATING, MAX_RATING);
	}

	public void modifyFactionRating(FactionId a, FactionId b, int amount)
	{
		setFactionRating(a, b, getFactionRating(a, b) + amount);
	}

	/// <summary>
	/// A faction is never hostile to itself, and NONE is hostile to no one.
	/// </summary>
	public bool isFactionHostile(FactionId a, FactionId b)
	{
		if(a == b || a == FactionId.NONE || b == FactionId.NONE) return false;
		if(getFactionRating(a, b) <= HOSTILE_RATING) return true;
		return false;
	}

	/// <summary>
	/// The faction of the first living, non-hostile NPC that can see the player from within
	/// WITNESS_RANGE, or NONE when no one is watching.
	/// </summary>
	public FactionId findCrimeWitnessFaction()
	{
		GameActor player = PlayerInterface.instance.currentActor;
		if(player == null) return FactionId.NONE;
		foreach(GameActorNpc npc in GameActorNpc.listAllNpc) {
			if(npc == null || npc.isDead) continue;
			if(npc.primaryFaction == FactionId.NONE || npc.primaryFaction == FactionId.PLAYER) continue;
			if(isFactionHostile(npc.primaryFaction, player.primaryFaction)) continue;
			if(npc.isInViewWithRaycast(player, WITNESS_RANGE)) {
				return npc.primaryFaction;
			}
		}
		return FactionId.NONE;
	}

	/// <summary>
	/// Only ratings that differ from the defaults are written, one key per pair.
	/// </summary>
	public void saveData(DataTable dt)
	{
		for(FactionId a = FactionId.NONE; a < FactionId.LAST; a++) {
			for(FactionId b = a; b < FactionId.LAST; b++) {
				string key = PROP_FACTION_PREFIX + a + "." + b;
				int rating;
				if(dictRatings.TryGetValue(getKey(a, b), out rating) && rating != getDefaultRating(a, b)) {
					dt.setInt(key, rating);
				}
			}
		}
	}

	public void loadData(DataTable dt)
	{
		reset();
		for(FactionId a = FactionId.NONE; a < FactionId.LAST; a++) {
			for(FactionId b = a; b < FactionId.LAST; b++) {
				string key = PROP_FACTION_PREFIX + a + "." + b;
				if(dt.hasKey(key)) {
					setFactionRating(a, b, dt.getInt(key));
				}
			}
		}
	}
}
