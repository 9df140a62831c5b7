/*
 * Each game tick, opens the attached gate when verifyAchievement accepts the SkeletonSwarm kill id
 * with a count of 9, the current actor is out of combat, and the gate is shut.
 */
using UnityEngine;

// Opens a gate when there are no enemies in combat
public class GateTriggerTemple2 : GameBehaviour {
	protected Gate gate;

	public GateTriggerTemple2() {
	}

	void Awake() {
		if (GameMgr.instance != null) {
			GameMgr.registerGameBehaviour (this);
		}
		this.gate = base.GetComponent<Gate> ();
	}
	
	public override void onGameTick() {
		if (PlayerDataMgr.instance.achievementMgr.verifyAchievement (AchievementMgr.getAchievementUniqueId (AchievementMgr.AchType.KILL, "SkeletonSwarm"),9)
		    && !PlayerInterface.instance.currentActor.isInCombat () && !this.gate.isOpen) {
			this.gate.open (true);
		}
	}
}
