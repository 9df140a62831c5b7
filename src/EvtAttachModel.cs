using UnityEngine;

/// <summary>
/// Puts a model (a prop) into a mount point of an actor's model, e.g. a letter into the hand.
/// </summary>
public class EvtAttachModel : CutSceneEvent {
	protected GameActor actor;
	protected Transform tObject;
	protected GameModel.MountPointID mountPoint;

	public EvtAttachModel() {
	}

	public static EvtAttachModel create(GameActor actor, Transform tObject, GameModel.MountPointID mountPoint) {
		EvtAttachModel evt = (EvtAttachModel) ScriptableObject.CreateInstance(typeof(EvtAttachModel));
		evt.actor = actor;
		evt.tObject = tObject;
		evt.mountPoint = mountPoint;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		if (actor != null && actor.gameModel != null && tObject != null) {
			Transform tMount = actor.gameModel.getMountPoint(mountPoint);
			if (tMount != null) {
				tObject.parent = tMount;
				tObject.localPosition = Vector3.zero;
				tObject.localRotation = Quaternion.identity;
				GameUtil.setActiveState(tObject.gameObject, true);
			}
		}
		setComplete();
	}
}
