/*
Jail
Controls the jail sentence for stealing
*/
using UnityEngine;
using System.Collections.Generic;

public class Jail : MonoBehaviour {
	public static Jail instance;
	public LootChest chest;					// A chest in the jail area
	public KeyLock cellLock;				// The lock on the cell in jail

	public Jail() {
	}

	void Awake() {
		Jail.instance = this;
	}

	// Use for initialization
	void Start () {
	}

	// Unlock the player's jail cell
	public void onReleaseJail() {
		if (this.cellLock != null) {
			this.cellLock.lockLevel = KeyLock.LockLevel.Unlocked;
		}
		GameEventLog.instance.onGameEvent ("Your jail sentence is complete.");
	}

	// Lock the player's cell, remove all stolen items
	// from the player's inventory, and place all items
	// in a jail chest
	public void onSendToJail() {
		if (this.cellLock != null) {
			// Impossible prevents picking the cell until onReleaseJail sets it back to Unlocked.
			this.cellLock.lockLevel = KeyLock.LockLevel.Impossible;
		}
		PlayerInterface.instance.currentActor.inventory.clearStolenItems ();
		// Lockpicks and the cell key are removed even when there is no chest, so the player cannot
		// free themselves.
		PlayerInterface.instance.currentActor.inventory.clearItemId ("I714"); // Lockpick
		PlayerInterface.instance.currentActor.inventory.clearItemId ("JailCellKey");
		if (this.chest != null) {
			// Items are moved to the chest before clearing, so nothing is lost; without a chest
			// only the stolen and escape items are removed.
			List <ItemInstance> listTmp = PlayerInterface.instance.currentActor.inventory.getAllItems();
			this.chest.addContents(listTmp);
			PlayerInterface.instance.currentActor.inventory.clearItems();
		}
	}
}
