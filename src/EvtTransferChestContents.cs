/*
 * A cut-scene event that moves items between a loot chest and the current actor's inventory when
 * it is activated, then completes at once. The direction of the move is fixed by create.
 */
using UnityEngine;
using System.Collections.Generic;

public class EvtTransferChestContents : CutSceneEvent {
	protected LootChest chest;
	protected bool reverseTransfer;

	public EvtTransferChestContents() {
	}

	public static EvtTransferChestContents create(LootChest chest, bool reverseTransfer) {
		EvtTransferChestContents evt = (EvtTransferChestContents) ScriptableObject.CreateInstance(typeof(EvtTransferChestContents));
		evt.chest = chest;
		evt.reverseTransfer = reverseTransfer;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		// In reverse, every item the actor holds is added to the chest and the inventory is then
		// cleared; otherwise the chest moves its contents into the inventory.
		if (reverseTransfer) {
			List<ItemInstance> listItems = PlayerInterface.instance.currentActor.inventory.getAllItems();
			chest.addContents(listItems);
			PlayerInterface.instance.currentActor.inventory.clearItems();
		} else {
			chest.transferContents(PlayerInterface.instance.currentActor.inventory);
		}
		setComplete();
	}
}
