/*
 * Each game tick during the Main quest's FindRavensword1 step, measures the current actor's
 * distance and opens the attached gate when close.
 */
using UnityEngine;

public class GateTriggerCrypt : GameBehaviour {
	protected Gate gate;
	protected float dist;

	public GateTriggerCrypt() {
	}

	void Awake() {
		if (GameMgr.instance != null) {
			GameMgr.registerGameBehaviour (this);
		}
		this.gate = this.gameObject.GetComponent<Gate> ();
	}

	public override void onGameTick() {
		if (PlayerDataMgr.instance.questMgr.isStepActive ("Main", "FindRavensword1")) {
			dist = Vector3.Distance (PlayerInterface.instance.currentActor.myTransform.position, this.transform.position);
			// The glow message is logged on every tick while within 10 units and the gate is shut.
			if (dist < 10.0f && !this.gate.isOpen) {
				GameEventLog.instance.onGameEvent ("The Ravenstones begin to glow.");
			}
			if (dist < 5.0f && !this.gate.isOpen) {
				this.gate.open (true);
			}
		}
	}
}
