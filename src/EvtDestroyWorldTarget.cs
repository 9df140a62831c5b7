using UnityEngine;

/// <summary>
/// Destroys world targets (doors, barricades) as if hit by the given damage type.
/// </summary>
public class EvtDestroyWorldTarget : CutSceneEvent {
	protected WorldTarget[] targetsToDestroy;
	protected GameEventMgr.DamageType damageType;

	public EvtDestroyWorldTarget() {
	}

	public static EvtDestroyWorldTarget create(WorldTarget[] targetsToDestroy, GameEventMgr.DamageType damageType) {
		EvtDestroyWorldTarget evt = (EvtDestroyWorldTarget) ScriptableObject.CreateInstance(typeof(EvtDestroyWorldTarget));
		evt.targetsToDestroy = targetsToDestroy;
		evt.damageType = damageType;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		if (targetsToDestroy != null) {
			for (int i = 0; i < targetsToDestroy.Length; i++) {
				// Empty slots and targets already destroyed are passed over.
				if (targetsToDestroy[i] != null && !targetsToDestroy[i].hasBeenDestroyed()) {
					targetsToDestroy[i].forceDestroy(targetsToDestroy[i].transform.position, damageType);
				}
			}
		}
		setComplete();
	}
}
