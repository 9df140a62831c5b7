using UnityEngine;

/// <summary>
/// One effect of a talent level on an actor for a number of game ticks: the level's attribute
/// effects while it lasts, and by its effect id damage, healing or mana (at once, or every tick when
/// it has a duration), stealth, a bonus to the bearer's hits, a shield that absorbs damage or the
/// opening of the lock being picked.
/// </summary>
public class GameEffect
{
	public static string EFFECT_DAMAGE = "Damage";
	public static string EFFECT_HEAL = "Heal";
	public static string EFFECT_MANA = "Mana";
	public static string EFFECT_STEALTH = "Stealth";
	public static string EFFECT_ATTACK_BONUS = "AttackBonus";
	public static string EFFECT_ABSORB = "Absorb";
	public static string EFFECT_LOCKPICK = "Lockpick";

	public GameActor srcActor;
	public GameActor actor;
	public TalentLevel tl;
	public string talentId;
	public string effectId;
	public string stackGroup;
	public string iconName;

	/// <summary>
	/// Set to have the manager drop the effect on its next frame or tick.
	/// </summary>
	public bool remove;
	public int ticksRemaining;
	public int power;

	/// <summary>
	/// Power is rolled between the talent's min and max power and scaled by the level's power
	/// factor; duration is the talent's ticks scaled by the level's duration factor.
	/// </summary>
	public GameEffect(GameActor srcActor, GameActor actor, TalentLevel tl)
	{
		this.srcActor = srcActor;
		this.actor = actor;
		this.tl = tl;
		TalentDef def = tl.talentDef;
		talentId = def.id;
		effectId = def.effectId;
		stackGroup = def.stackGroup;
		iconName = def.iconName;
		if(!Util.isValid(iconName)) {
			iconName = effectId;
		}
		power = (int)(Random.Range(def.minPower, def.maxPower + 1) * tl.powerFactor);
		ticksRemaining = (int)(def.durationTicks * tl.durationFactor);
	}

	public bool isEffect(string id)
	{
		return string.Equals(effectId, id, System.StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// A lasting effect applies its power every tick, an instant one once here.
	/// </summary>
	public bool hasDuration()
	{
		return ticksRemaining > 0;
	}

	public int getLevelIndex()
	{
		return tl.talentDef.talentLevels.IndexOf(tl);
	}

	public virtual void onApply()
	{
		if(isEffect(EFFECT_STEALTH)) {
			if(actor != null) actor.isSneaking = true;
		}
		// A pick used on no lock (e.g. from the inventory) opens nothing.
		if(isEffect(EFFECT_LOCKPICK) && KeyLock.currentLock != null) {
			KeyLock.currentLock.onLockpickRelease(actor);
		}
		if(!hasDuration()) {
			applyPower();
			// An instant effect without attribute changes has nothing left to do.
			if(tl.listTalentEffects.Count == 0) {
				remove = true;
			}
		}
	}

	/// <summary>
	/// Damage can be resisted by the target (see GameEventMgr.tryResistHit).
	/// </summary>
	protected void applyPower()
	{
		if(actor == null || actor.isDead || power == 0) return;
		if(isEffect(EFFECT_DAMAGE)) {
			if(srcActor != null && srcActor != actor && GameEventMgr.tryResistHit(tl.talentDef.damageType, srcActor, actor)) {
				return;
			}
			actor.applyHealthChange(-power, srcActor);
		}else if(isEffect(EFFECT_HEAL)) {
			actor.applyHealthChange(power, srcActor);
		}else if(isEffect(EFFECT_MANA)) {
			actor.applyManaChange(power, srcActor, true);
		}
	}

	public virtual void onGameTick()
	{
		if(remove) return;
		if(hasDuration()) {
			applyPower();
			ticksRemaining--;
			if(ticksRemaining <= 0) {
				remove = true;
			}
		}
	}

	public virtual void onRemove()
	{
		if(isEffect(EFFECT_STEALTH)) {
			if(actor != null) actor.isSneaking = false;
		}
	}

	public virtual void onAttackStart(CombatEvent evt)
	{
	}

	/// <summary>
	/// The bearer hit someone: an attack bonus adds its power to the damage, and a hit from stealth
	/// ends the stealth.
	/// </summary>
	public virtual void onAttackHit(CombatEvent evt, GameActor actorHit)
	{
		if(isEffect(EFFECT_ATTACK_BONUS) && evt.isHit()) {
			evt.addDamage(power);
		}else if(isEffect(EFFECT_STEALTH)) {
			remove = true;
		}
	}

	/// <summary>
	/// The bearer was hit: a shield takes the damage off its remaining power until it is used up.
	/// </summary>
	public virtual void onReceiveAttackHit(CombatEvent evt)
	{
		if(isEffect(EFFECT_ABSORB) && power > 0) {
			int dmg = evt.getTotalDamage();
			int absorbed = Mathf.Min(dmg, power);
			evt.setTotalDamage(dmg - absorbed);
			power -= absorbed;
			if(power <= 0) {
				remove = true;
			}
		}
	}

	public void modifyValue(AttributeModifierInfo modInfo)
	{
		foreach(AttEffect attEffect in tl.listTalentEffects) {
			if(attEffect.attId == modInfo.attId) {
				modInfo.applyMod(attEffect.amount);
			}
		}
	}
}
