/*
 * Carries one attack's outcome and damage between the combat steps. The result starts as Unknown.
 * Base damage is set once from the roll, and later bonuses raise only the total, so the gap
 * between the two marks added damage.
 */
using UnityEngine;

public class CombatEvent {
    public enum CombatResult
    {
        Unknown,
        Miss,
        Hit,
        Critical,
        Stun,
        Knockdown,
        Block,
        Parry,
        Immune,
        Absorb,
        Resist
    };

    public CombatResult combatResult;
    public GameActor srcActor;
    public ItemInstance itemInstance;
    public TalentLevel tl;
    public bool allowParry;
    public bool allowBlock;

    protected int baseDamage;
    protected int totalDamage;
    protected GameEventMgr.DamageType damageType;

    public CombatEvent(GameActor srcActor, ItemInstance itemInstance)
    {
        this.srcActor = srcActor;
        this.combatResult = CombatResult.Unknown;
        this.itemInstance = itemInstance;
        this.allowParry = true;
        this.allowBlock = true;
        this.baseDamage = 0;
        this.totalDamage = 0;
    }

    public void resetDamage(){
        baseDamage = 0;
        totalDamage = 0;
    }

    /// <summary>
    /// A total above base means some effect added damage. A critical counts even when no effect
    /// did.
    /// </summary>
    public bool hasBonusDamage(){
        if(totalDamage > baseDamage) return true;
        if(combatResult == CombatResult.Critical) return true;
        return false;
    }

    public bool isHit(){
        if (combatResult == CombatResult.Hit || combatResult == CombatResult.Critical)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Also resets the total, so any damage added before this call is discarded.
    /// </summary>
    public void setBaseDamage(int amt){
        baseDamage = amt;
        this.totalDamage = amt;
    }

    public void addDamage(int amt){
        totalDamage += amt;
    }

    public void multiplyDamage(float multiplier){
        // Scales only the base and adds the difference, so bonuses already added survive: base 20,
        // total 25 and multiplier 2 give 25+20=45.
        totalDamage += (int)(baseDamage*(multiplier-1));
    }

    public int getTotalDamage(){
        return totalDamage;
    }

    public void setTotalDamage(int amt){
        totalDamage = amt;
    }

}
