using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game effects on one actor (or, on the game manager, on the world). Effects of the same stack
/// group or talent replace each other; each tick lasting effects apply their power and run down;
/// their attribute changes count while they last. Combat hooks pass hits through every effect.
/// </summary>
public class GameEffectMgr : MonoBehaviour, AttributeModifier
{
	public static string PROP_EFFECT_COUNT = "GameEffectCount";

	protected static List<GameEffectListener> listListeners = new List<GameEffectListener>();

	public List<GameEffect> listGameEffects { get; protected set; } = new List<GameEffect>();

	protected GameActor actor;

	void Awake()
	{
		actor = GetComponent<GameActor>();
	}

	public static void addListener(GameEffectListener listener)
	{
		if(!listListeners.Contains(listener)) {
			listListeners.Add(listener);
		}
	}

	protected void notifyChange()
	{
		// Listeners whose objects were destroyed are dropped here.
		listListeners.RemoveAll(l => l == null);
		foreach(GameEffectListener listener in listListeners.ToArray()) {
			listener.onGameEffectChange(this);
		}
	}

	/// <summary>
	/// A new effect first removes any effect of the same stack group, or of the same talent when it
	/// has no group, then applies itself. An instant effect is done at once and is not kept.
	/// </summary>
	public void addGameEffect(GameEffect gameEffect)
	{
		foreach(GameEffect existing in listGameEffects.ToArray()) {
			bool sameGroup = Util.isValid(gameEffect.stackGroup) ? existing.stackGroup == gameEffect.stackGroup : existing.talentId == gameEffect.talentId;
			if(sameGroup) {
				existing.onRemove();
				listGameEffects.Remove(existing);
			}
		}
		gameEffect.onApply();
		if(!gameEffect.remove) {
			listGameEffects.Add(gameEffect);
		}
		notifyChange();
	}

	protected void removeFlaggedEffects()
	{
		bool changed = false;
		foreach(GameEffect gameEffect in listGameEffects.ToArray()) {
			if(gameEffect.remove) {
				gameEffect.onRemove();
				listGameEffects.Remove(gameEffect);
				changed = true;
			}
		}
		if(changed) {
			notifyChange();
		}
	}

	public void onFrame()
	{
		removeFlaggedEffects();
	}

	public void onGameTick()
	{
		foreach(GameEffect gameEffect in listGameEffects.ToArray()) {
			gameEffect.onGameTick();
		}
		removeFlaggedEffects();
	}

	public void onAttackStart(CombatEvent evt)
	{
		foreach(GameEffect gameEffect in listGameEffects.ToArray()) {
			gameEffect.onAttackStart(evt);
		}
	}

	public void onAttackHit(CombatEvent evt, GameActor actorHit)
	{
		foreach(GameEffect gameEffect in listGameEffects.ToArray()) {
			gameEffect.onAttackHit(evt, actorHit);
		}
	}

	public void onReceiveAttackHit(CombatEvent evt)
	{
		foreach(GameEffect gameEffect in listGameEffects.ToArray()) {
			gameEffect.onReceiveAttackHit(evt);
		}
	}

	public void modifyValue(AttributeModifierInfo modInfo)
	{
		foreach(GameEffect gameEffect in listGameEffects) {
			if(!gameEffect.remove) {
				gameEffect.modifyValue(modInfo);
			}
		}
	}

	public void clearAll()
	{
		foreach(GameEffect gameEffect in listGameEffects.ToArray()) {
			gameEffect.onRemove();
		}
		listGameEffects.Clear();
		notifyChange();
	}

	protected string getBaseDataId(int index, string suffix)
	{
		return "GameEffect." + index + "." + suffix;
	}

	/// <summary>
	/// Saves each lasting effect by talent, level, ticks left and power; who cast it is not kept.
	/// </summary>
	public void saveData(DataTable dt)
	{
		int count = 0;
		foreach(GameEffect gameEffect in listGameEffects) {
			if(gameEffect.remove) continue;
			dt.setString(getBaseDataId(count, "talentId"), gameEffect.talentId);
			dt.setInt(getBaseDataId(count, "level"), gameEffect.getLevelIndex());
			dt.setInt(getBaseDataId(count, "ticks"), gameEffect.ticksRemaining);
			dt.setInt(getBaseDataId(count, "power"), gameEffect.power);
			count++;
		}
		dt.setInt(PROP_EFFECT_COUNT, count);
	}

	/// <summary>
	/// Replaces the current effects with the saved ones without applying their power again.
	/// </summary>
	public void restoreData(DataTable dt)
	{
		listGameEffects.Clear();
		int count = dt.getInt(PROP_EFFECT_COUNT, 0);
		for(int i = 0; i < count; i++) {
			TalentDef def = TalentDefMgr.getTalentDef(dt.getString(getBaseDataId(i, "talentId")));
			int levelIndex = dt.getInt(getBaseDataId(i, "level"), 0);
			if(def == null || levelIndex < 0 || levelIndex >= def.talentLevels.Count) continue;
			GameEffect gameEffect = new GameEffect(null, actor, def.talentLevels[levelIndex]);
			gameEffect.ticksRemaining = dt.getInt(getBaseDataId(i, "ticks"), 0);
			gameEffect.power = dt.getInt(getBaseDataId(i, "power"), 0);
			if(gameEffect.isEffect(GameEffect.EFFECT_STEALTH) && actor != null) {
				actor.isSneaking = true;
			}
			listGameEffects.Add(gameEffect);
		}
		notifyChange();
	}
}
