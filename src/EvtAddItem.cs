/*
 * Runs as a cut scene step that changes the current actor's inventory at once and then completes.
 * Gold is handled first, then quantity copies of the item found by id. Each gain goes through
 * report, which writes to the game event log only when showMessage is set.
 */
using UnityEngine;

/// <summary>
/// Gives the player gold and/or items, optionally equipping the item and reporting the gain.
/// </summary>
public class EvtAddItem : CutSceneEvent {
	protected int giveGold;
	protected string itemId;
	protected int quantity;
	protected bool autoEquip;
	protected bool showMessage;

	public EvtAddItem() {
	}

	public static EvtAddItem create(int giveGold, string itemId, int quantity, bool autoEquip, bool showMessage) {
		EvtAddItem evt = (EvtAddItem) ScriptableObject.CreateInstance(typeof(EvtAddItem));
		evt.giveGold = giveGold;
		evt.itemId = itemId;
		evt.quantity = quantity;
		evt.autoEquip = autoEquip;
		evt.showMessage = showMessage;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		GameActor actor = PlayerInterface.instance.currentActor;
		if (giveGold != 0) {
			actor.inventory.modifyGold(giveGold);
			report("You received " + giveGold + " gold.");
		}
		if (Util.isValid(itemId)) {
			ItemDef def = ItemDefMgr.getItemDef(itemId);
			if (def != null) {
				ItemInstance item = null;
				// Only the last copy added is kept for equipping. A quantity of zero or less adds
				// nothing and leaves item null, so equipping is skipped, yet the received message
				// is still reported.
				for (int i = 0; i < quantity; i++) {
					item = actor.inventory.addItemInstance(def);
				}
				if (autoEquip && item != null) {
					actor.equipItem(item);
				}
				report("You received: " + def.name);
			} else {
				Debug.Log("EvtAddItem: no item " + itemId);
			}
		}
		setComplete();
	}

	protected void report(string s) {
		if (showMessage) {
			GameEventLog.instance.onGameEvent(s);
		}
	}
}
