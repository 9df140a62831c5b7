/*
 * Opens the assigned gate when the current actor, or a world-object-layer rigidbody of mass at
 * least 15, enters the trigger, and closes it when such a collider leaves.
 */
using UnityEngine;
using System.Collections.Generic;

// Activates a gate when the player or a heavy object enters a trigger
public class GateTriggerTemple : MonoBehaviour {
	public Gate gate;										// The Gate instance to control
	protected List <GameObject> listTriggers = new List <GameObject>();

	public GateTriggerTemple() {
	}

	// Use this for initialization
	void Start () {
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject == PlayerInterface.instance.currentActor.gameObject) {
			if (!this.gate.isOpen) {
				this.gate.open (true);
			}
		} else if (other.gameObject.layer == MyGameMgr.LAYER_WORLD_OBJECT &&
		           other.gameObject.GetComponent<Rigidbody> () != null) {
			// A body of mass 10 on the world-object layer enters without effect, while one of mass
			// 15 opens the gate.
			if (other.gameObject.GetComponent<Rigidbody> ().mass >= 15.0f) {
				if (!this.gate.isOpen) {
					this.gate.open (true);
				}
			}
		}
	}

	/// <summary>
	/// Any qualifying exit closes the gate, even if another qualifying collider is still inside the
	/// trigger.
	/// </summary>
	void OnTriggerExit(Collider other) {
		if (other.gameObject == PlayerInterface.instance.currentActor.gameObject) {
			if (this.gate.isOpen) {
				this.gate.close (true);
			}
		} else if (other.gameObject.layer == MyGameMgr.LAYER_WORLD_OBJECT &&
		           other.gameObject.GetComponent<Rigidbody> () != null) {
			if (other.gameObject.GetComponent<Rigidbody> ().mass >= 15.0f) {
				if (this.gate.isOpen) {
					this.gate.close (true);
				}
			}
		}
	}
}
