/*
 * Holds integer head and beard indices on a model; Start does nothing.
 */
using UnityEngine;

public class CustomizeModel : MonoBehaviour {
	public int indexCustomHead;
	public int indexCustomBeard;
	
	void Start() {
		
	}
}
