using UnityEngine;

/// <summary>
/// Opens the trade panel with a merchant and waits until the player is done trading.
/// </summary>
public class EvtNpcTrade : CutSceneEvent {
	protected GameActorNpc npc;

	public EvtNpcTrade() {
	}

	public static EvtNpcTrade create(GameActorNpc npc) {
		EvtNpcTrade evt = (EvtNpcTrade) ScriptableObject.CreateInstance(typeof(EvtNpcTrade));
		evt.npc = npc;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		GuiInventoryTrade.instanceTrade.initTrade(npc);
		SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_TRADE);
	}

	public override void onUpdate(CutScene cs) {
		if (!GuiInventoryTrade.instanceTrade.isTrading()) {
			setComplete();
		}
	}

	public override void onDeactivate(CutScene cs) {
		SimpleGUI.instance.hideElementsWithTag(MyGameMgr.TAG_GUI_TRADE);
	}
}
