/*
IndoorLightingArea
Sets fog, ambient lighting, and background music for an indoor area
*/
using UnityEngine;

public class IndoorLightingArea : MonoBehaviour {
	public bool adjustAmbientLight = false;			// Whether to change the ambient lighting
	public Color ambientLight;						// The new ambient light color
	public bool adjustFog = false;					// Whether th cehange the fog
	public Color fogColor;							// The new fog color
	public float fogFar = 50;						// The new fog distance
	public AudioClip clipMusic;						// The new background music
	protected Color originalAmbientLight;			// The ambient lighting at the start of the game

	// Use this for initialization
	void Awake () {
		// Captured in Awake, so the value restored on exit is the ambient light when this area
		// loaded, not what was active on entering.
		this.originalAmbientLight = RenderSettings.ambientLight;
	}

	// Use this for initialization
	void Start () {
	}

	// Check for the player entering this area
	void OnTriggerEnter(Collider other) {
		if (other.gameObject == PlayerInterface.instance.currentActor.gameObject) {
			this.activateArea ();
		}
	}

	// Set the fog, light, and music which indicates
	// that the player is in an indoor area
	public void activateArea() {
		// Light mode is switched on every entry even when neither light nor fog is adjusted.
		WorldLightMgr.instance.worldLightMode = WorldLightMgr.WorldLightMode.INDOOR;
		if (this.adjustAmbientLight) {
			RenderSettings.ambientLight = this.ambientLight;
		}
		if (this.adjustFog) {
			MyGameMgr.getInstance ().applyCustomFog (this.fogColor, 0, this.fogFar);
		}
		if (this.clipMusic != null) {
			// Music only changes when a clip is set; without one the current music keeps playing.
			MusicMgr.instance.setCurrentMusic (this.clipMusic, false);
		}
	}
	
	// Check for the player leaving this area
	void OnTriggerExit(Collider other) {
		if (other.gameObject == PlayerInterface.instance.currentActor.gameObject) {
			this.deactivateArea ();
		}
	}

	// Change the fog, light, and music settings back to
	// outdoor settings
	public void deactivateArea() {
		// Leaving always reverts to outdoor mode, so two overlapping areas can reset settings
		// while the player is still inside the other.
		WorldLightMgr.instance.worldLightMode = WorldLightMgr.WorldLightMode.OUTDOOR;
		if (this.adjustAmbientLight) {
			RenderSettings.ambientLight = this.originalAmbientLight;
		}
		if (this.adjustFog) {
			MyGameMgr.getInstance ().applyDefaultFog ();
		}
		// Default music is played on every exit, even when this area had no clip of its own.
		MusicMgr.instance.playDefault ();
	}
}
