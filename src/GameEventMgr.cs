/*
 * Resolves melee attacks with static helpers. onAttackHit checks state and range, then tries
 * parry, block, a critical roll and a damage roll, and records the outcome in the CombatEvent.
 * Attacker effects, defender effects and the defender then adjust that event. Damage comes from
 * the attacker's level against the target's armor, the weapon's power and variance, and attribute
 * bonuses. damageRoll writes the range into a shared static field before drawing from it.
 */
using UnityEngine;

public class GameEventMgr {

    private static float WEAPON_DAMAGE_MIN = 0.5f;
    private static float WEAPON_DAMAGE_MAX = 1.5f;

    public static float REQ_STATE_MAX_DELAY = 3.0f;
    private static Vector2 damageRange = Vector2.zero;

    public enum DamageType
    {
        Default, Bleed, Fire, Ice, Nature, Wrath, Poison, Enchantment, LAST
    };

    public static DamageType convertDamageType(string s)
    {
        // Enum.Parse is case-sensitive and throws for a name that is not in DamageType.
        return (DamageType)System.Enum.Parse(typeof(DamageType), s);
    }

    protected static bool criticalHitRoll(GameActor srcActor)
    {
        int roll = Random.Range(0, 100);
        // The roll is 0 to 99, so a chance of 11 succeeds on 11 of 100 values, and 100 or more
        // always crits.
        if(roll < calcCriticalChance(srcActor)){
            return true;
        }
        return false;
    }    

    public static int calcCriticalChance(GameActor actor)
    {
        // The sum is truncated: CRITICAL_CHANCE 5 and AGILITY 20 give 5+6=11 percent.
        return (int)(actor.attMgr.getAttributeValue(Attribute.AttributeId.CRITICAL_CHANCE) + (actor.attMgr.getAttributeValue(Attribute.AttributeId.AGILITY)*0.3f));
    }

    public static bool tryHit(GameActor srcActor, GameActor targetActor)
    {
        //PRE-CHECKS
        if(targetActor == null){
            Debug.Log("no target");
            return false;
        }

        if (srcActor.isDead)
        {
            return false;
        }

        if (targetActor.isDead)
        {
            return false;
        }

        if (targetActor == srcActor)
        {
            return false;
        }

        float dist = srcActor.getDistance(targetActor);
        if (dist > srcActor.maxAttackRange)
        {
            Debug.Log("target out of range: "+dist+" > "+srcActor.maxAttackRange);
            return false;
        }

        return true;
    }

    public static bool isInWeaponRange(GameActor srcActor, GameActor targetActor)
    {
        if(targetActor == null){
            return false;
        }

        if(srcActor.getDistance(targetActor) > srcActor.maxAttackRange){
            return false;
        }

        return true;
    }    

	//damage range relative to target defense, not including weapon damage, range, etc.
    public static void getDamageRange(ItemInstance itemInstance, GameActor srcActor, GameActor targetActor, out Vector2 damageRange)
    {	
		//base damage based on the level of the attacker			
		float baseDmg = srcActor.level*3.5f;
        
		//adjust fo the target's defense rating
		float defenseRatio = 1;
		if(targetActor != null){
			float tarDef = targetActor.getPassiveArmorRating();
			if(tarDef < 1) tarDef = 1;
			// A level 10 attacker has baseDmg 35, so against armor 50 the ratio is 0.7 before the
			// clamp to 0.5–1.5. Armor under 1 counts as 1, which keeps the divisor positive.
			defenseRatio = baseDmg/tarDef;
		}

        if (defenseRatio < WEAPON_DAMAGE_MIN)
        {
            defenseRatio = WEAPON_DAMAGE_MIN;
        }
        else if (defenseRatio > WEAPON_DAMAGE_MAX)
        {
            defenseRatio = WEAPON_DAMAGE_MAX;
        }

		
        float baseWeaponDmg = itemInstance.def.power;

        // Ranged weapons add agility, and all others add strength.
        if (itemInstance.def.isRangedWeapon()){			
            baseWeaponDmg += srcActor.attMgr.getAttributeValueIntFromOffset(Attribute.AttributeId.AGILITY, 10);
        }else{			
            baseWeaponDmg += srcActor.attMgr.getAttributeValueIntFromOffset(Attribute.AttributeId.STRENGTH, 10);
        }

        if(srcActor.isDualWielding()){
            baseWeaponDmg += srcActor.attMgr.getAttributeValueInt(Attribute.AttributeId.DUAL_DAMAGE_BONUS);
        }else{
            baseWeaponDmg += srcActor.attMgr.getAttributeValueInt(Attribute.AttributeId.SINGLE_DAMAGE_BONUS);
        }

        if(srcActor.hasStaffEquipped()){
            baseWeaponDmg += srcActor.attMgr.getAttributeValueInt(Attribute.AttributeId.STAFF_DAMAGE_BONUS);
        }

        if(srcActor.hasTwoHandedEquipped()){
            baseWeaponDmg += srcActor.attMgr.getAttributeValueInt(Attribute.AttributeId.TWO_HANDED_DAMAGE_BONUS);
        }

		// Variance spreads both ways: power 20 with variance 0.2 and no bonuses gives 16–24, and a
		// ratio of 0.7 makes that 11.2–16.8.
		damageRange.x = baseWeaponDmg-itemInstance.def.variance*baseWeaponDmg;
		damageRange.y = baseWeaponDmg+itemInstance.def.variance*baseWeaponDmg;
		damageRange = damageRange * defenseRatio;
		
        if(!srcActor.isPlayer()){
            damageRange = damageRange * MyGameMgr.DIFFICULTY;
        }

		// Both bounds are floored at 1, so the roll is at least 1.
		if(damageRange.x < 1){
			damageRange.x = 1;
		}
		
		if(damageRange.y < 1){
			damageRange.y = 1;
		}	

		if(Application.isEditor && targetActor != null){
			string debug = srcActor.gameObject.name+"("+srcActor.level+") attack "+targetActor.gameObject.name+"("+targetActor.level+") with "+itemInstance.def.name;
			debug += "\nDefense Ratio: "+defenseRatio+" BaseDmg: "+baseWeaponDmg+", FinalRange: "+damageRange.x+"-"+damageRange.y;
			Debug.Log(debug);
		}
    }

    public static int damageRoll(ItemInstance itemInstance, GameActor srcActor, GameActor targetActor)
    {
        getDamageRange(itemInstance, srcActor, targetActor, out damageRange);        
        // Unity's int Range excludes the upper bound, so 11.2–16.8 truncates to 11–16 and draws
        // from 11 to 15.
        return Random.Range((int)damageRange.x, (int)damageRange.y);
    }

    public static void onAttackRelease(CombatEvent evt, GameActor actorHit)
    {
        if(evt.itemInstance.def.isMeleeWeapon()){
            if(actorHit != null)
            {
                onAttackHit(evt, actorHit);
            }
        }else if(evt.itemInstance.def.isRangedWeapon()){
        }
    }    

    public static void onAttackHit(CombatEvent evt, GameActor actorHit)
    {
        evt.resetDamage();

        if (tryHit(evt.srcActor, actorHit))
        {
			//PARRY
			if(evt.allowParry && actorHit.tryParry(evt.srcActor, evt.itemInstance)){
				evt.combatResult = CombatEvent.CombatResult.Parry;		//parried
				actorHit.onParriedAttacker(evt);
                evt.srcActor.onDefenderParried(actorHit);
				return;
			}
			
			//BLOCK
			if(evt.allowBlock && actorHit.tryBlock(evt.srcActor, evt.itemInstance)){
				evt.combatResult = CombatEvent.CombatResult.Block;	//blocked
				actorHit.onBlockedAttacker(evt);
                evt.srcActor.onDefenderBlocked(actorHit);
				return;
			}
			
            //HIT
            if (criticalHitRoll(evt.srcActor))
            {
                evt.combatResult = CombatEvent.CombatResult.Critical;//critical hit
            }
            else
            {
                evt.combatResult = CombatEvent.CombatResult.Hit;//Hit						
            }

            // Damage is rolled after the critical check, so multiplyDamage(2) then adds the base
            // once more.
            evt.setBaseDamage(damageRoll(evt.itemInstance, evt.srcActor, actorHit));

			//critical multiplier
			if(evt.combatResult == CombatEvent.CombatResult.Critical){
				evt.multiplyDamage(2);
			}

            //modifiers
            evt.srcActor.gameEffectMgr.onAttackHit(evt, actorHit);
            actorHit.gameEffectMgr.onReceiveAttackHit(evt);
            actorHit.onReceiveAttackHit(evt);

        }else{//miss
            evt.combatResult = CombatEvent.CombatResult.Miss;
            Debug.Log("failed to hit target: "+actorHit.name); 
        }
    }

    public static bool tryResistHit(DamageType damageType, GameActor srcActor, GameActor actorHit)
    {
        if(srcActor == null)return false;

        // Each level the target has over the attacker adds 2 percent: target 12 against attacker
        // 10 gives 14 percent. A chance of zero or less never resists.
        int resistedChance = 10 + (2 * (actorHit.level - srcActor.level));//player level is usually attacker
        if(Random.Range(0,100) < resistedChance)
        {
            GamePanel.instance.showStatusMsg(actorHit, CombatEvent.CombatResult.Resist, Color.cyan);
            return true;
        }
        return false;
    }    

    public static int getPercentModLevelDiff(int levelSrc, int levelTarget, int diffPerLevel)
    {
        // For example, source 10, target 13 and 5 per level give 15. The result is negative when
        // the target's level is lower.
        int percent = (levelTarget- levelSrc) * diffPerLevel;
        return percent;
    }
}
