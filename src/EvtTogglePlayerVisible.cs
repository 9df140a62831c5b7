using UnityEngine;

/// <summary>
/// Shows or hides the player's model by moving it between the player model layer and the hidden
/// layer.
/// </summary>
public class EvtTogglePlayerVisible : CutSceneEvent {
	protected bool visible;

	public EvtTogglePlayerVisible() {
	}

	public static EvtTogglePlayerVisible create(bool visible) {
		EvtTogglePlayerVisible evt = (EvtTogglePlayerVisible) ScriptableObject.CreateInstance(typeof(EvtTogglePlayerVisible));
		evt.visible = visible;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		GameActor actor = PlayerInterface.instance.currentActor;
		if (actor != null && actor.gameModel != null) {
			GameUtil.setLayerRecursively(actor.gameModel.gameObject, visible ? MyGameMgr.LAYER_PLAYER_MODEL : MyGameMgr.LAYER_HIDDEN);
		}
		setComplete();
	}
}
