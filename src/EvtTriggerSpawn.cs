/*
 * A cut-scene event that calls checkSpawn(true) on each given spawn point and then completes; a
 * null array just completes.
 */
using UnityEngine;

public class EvtTriggerSpawn : CutSceneEvent {
	public SpawnNpc[] spawns;

	public EvtTriggerSpawn() {
	}

	public static EvtTriggerSpawn create(SpawnNpc[] spawns) {
		EvtTriggerSpawn evt = (EvtTriggerSpawn) ScriptableObject.CreateInstance(typeof(EvtTriggerSpawn));
		evt.spawns = spawns;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		if (spawns != null) {
			for (int n = 0; n < spawns.Length; n++) {
				spawns[n].checkSpawn(true);
			}
		}
		setComplete();
	}
}
