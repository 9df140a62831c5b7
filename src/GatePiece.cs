/*
Gate
Open/close a gate

The Gate can be opened and closed by moving a single object or by
rotating or translating multiple objects.
*/
using UnityEngine;

[System.Serializable]
public class GatePiece {
	public bool movePosition=true;						// Whether to translate
	public bool moveRotation=true;						// Whether to rotate
	public Vector3 posClosed;							// Local closed position
	public Quaternion rotClosed;						// Local closed rotation
	public Transform tObj;								// The object to move
	public Transform tOpen;								// Another object that shows the open transformation
	/// <summary>
	/// A value of 1 moves this piece at the main piece's pace; 2 moves it twice as fast.
	/// </summary>
	public float tFactor=1; 							// Controls how quick this piece moves relative to the main piece
	[HideInInspector] public Vector3 posTmp;			// Temp value for storing the position during open/close transformations
}

/// <summary>
/// Forwards an activation on this object to the assigned gate; the gate field must be set or
/// activation throws.
/// </summary>
public class GateActivatorNew : MonoBehaviour {
	public Gate gate;					// The Gate instance to use

	public GateActivatorNew() {
	}

	void Start () {
	}

	// This function gets called by the ActivateHelperNew on the game object
	// when it is activated
	private void onActivate() {
		this.gate.onActivate();
	}
}
