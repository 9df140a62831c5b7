using UnityEngine;



public class LevelTrigger : MonoBehaviour {

	public string levelToLoad;
	
	// Use this for initialization
	void Start () {		
	}
	
	/// <summary>
	/// Only the actor the player currently controls loads the level; other colliders are ignored.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if (other.gameObject != PlayerInterface.instance.currentActor.gameObject)
			return;
		
		Application.LoadLevel(levelToLoad);
	}
}
