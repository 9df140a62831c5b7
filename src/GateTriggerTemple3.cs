/*
 * Each game tick after verifyAchievement accepts the GiantSnake kill id with a count of 1, opens
 * both assigned gates if they are shut.
 */
using UnityEngine;

// Opens two gates once the giant snake has been killed
public class GateTriggerTemple3 : GameBehaviour {
	public Gate gate1;
	public Gate gate2;

	public GateTriggerTemple3() {
	}

	void Awake() {
		if (GameMgr.instance != null) {
			GameMgr.registerGameBehaviour (this);
		}
	}
	
	public override void onGameTick() {
		if (PlayerDataMgr.instance.achievementMgr.verifyAchievement (AchievementMgr.getAchievementUniqueId (AchievementMgr.AchType.KILL, "GiantSnake"), 1)) {
			if (!this.gate1.isOpen) {
				this.gate1.open (true);
			}
			if (!this.gate2.isOpen) {
				this.gate2.open (true);
				// This is set only on the tick that opens gate2, after the open call.
				this.gate2.autoCloseSeconds = 999;
			}
		}
	}
}
