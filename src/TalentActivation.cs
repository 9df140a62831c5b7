using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One use of a talent level by an actor, from preparing (checks, action animation, prepare
/// particles) to release, when the costs are paid and the talent's game effect is put on its
/// target: the actor itself for self talents, every enemy in range for area talents, otherwise the
/// actor's target.
/// </summary>
public class TalentActivation
{
	public GameActor actor;
	public TalentLevel tl;
	public string itemId;
	public float timeCreated;
	public List<GameObject> listParticlesPrepare = new List<GameObject>();

	public TalentActivation(GameActor actor, TalentLevel tl)
	{
		this.actor = actor;
		this.tl = tl;
		timeCreated = Time.time;
	}

	public bool isSelfTarget()
	{
		return tl.talentDef.targetType == TalentDef.TargetType.Self || tl.talentDef.targetType == TalentDef.TargetType.Passive;
	}

	public bool isAreaTarget()
	{
		return tl.talentDef.targetType == TalentDef.TargetType.Area;
	}

	protected void showMessage(string s)
	{
		if(actor.isPlayer()) {
			MyGameMgr.getInstance().showMessage(s);
		}
	}

	/// <summary>
	/// Fails, with a message for the player, when the actor cannot act, or a talent aimed at a
	/// target has none or the target is out of the talent's range (a range of 0 means any).
	/// </summary>
	public bool onPrepare()
	{
		timeCreated = Time.time;
		if(actor.isDead || !actor.canAttack()) {
			return false;
		}
		if(!isSelfTarget() && !isAreaTarget()) {
			if(actor.actorTarget == null || actor.actorTarget.isDead) {
				showMessage("You need a target.");
				return false;
			}
			if(tl.talentDef.range > 0 && actor.getDistance(actor.actorTarget) > tl.talentDef.range) {
				showMessage("Target out of range.");
				return false;
			}
		}
		if(actor.gameModel != null && actor.gameModel.animatorGameModel != null && tl.talentDef.actionId != AnimatorGameModel.ActionID.NONE) {
			actor.gameModel.animatorGameModel.runAction(tl.talentDef.actionId);
		}
		GameObject obj = createParticles(tl.talentDef.psPrepare, actor);
		if(obj != null) {
			obj.transform.parent = actor.myTransform;
			listParticlesPrepare.Add(obj);
		}
		return true;
	}

	protected GameObject createParticles(string resourceName, GameActor onActor)
	{
		if(!Util.isValid(resourceName) || onActor == null) return null;
		if(Resources.Load(resourceName) == null) return null;
		GameObject obj = ObjectPoolMgr.instance.retrieveAutoObject(resourceName);
		if(obj != null) {
			obj.transform.position = onActor.myTransform.position;
		}
		return obj;
	}

	/// <summary>
	/// Takes the mana and health costs; false if the actor cannot pay both (nothing is taken then).
	/// </summary>
	public bool payCosts()
	{
		int mana = tl.getManaCost();
		int health = tl.getHealthCost();
		if(mana > actor.currentMana) {
			showMessage("You need more energy.");
			return false;
		}
		if(health > actor.currentHealth) {
			showMessage("You need more health.");
			return false;
		}
		actor.payManaCost(mana);
		actor.payHealthCost(health);
		return true;
	}

	public void onRelease()
	{
		foreach(GameObject objPrepare in listParticlesPrepare) {
			ObjectPoolMgr.instance.returnObject(objPrepare);
		}
		listParticlesPrepare.Clear();

		if(isSelfTarget()) {
			releaseOnActor(actor);
		}else if(isAreaTarget()) {
			float range = tl.talentDef.range > 0 ? tl.talentDef.range : 5;
			foreach(GameActor target in actor.getEnemyActorsInArea(actor.myTransform.position, range)) {
				releaseOnActor(target);
			}
		}else if(actor.actorTarget != null) {
			releaseOnActor(actor.actorTarget);
		}
		GameObject obj = createParticles(tl.talentDef.psReleaseSelf, actor);
		if(obj != null) {
			ObjectPoolMgr.instance.returnObject(obj, 2, 1);
		}
	}

	/// <summary>
	/// Puts the talent's game effect on target, caused by this activation's actor.
	/// </summary>
	public void releaseOnActor(GameActor target)
	{
		if(target == null) return;
		GameObject obj = createParticles(tl.talentDef.psReleaseTarget, target);
		if(obj != null) {
			ObjectPoolMgr.instance.returnObject(obj, 2, 1);
		}
		target.gameEffectMgr.addGameEffect(new GameEffect(actor, target, tl));
	}
}
