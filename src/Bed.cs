/*
 * Opens the rest panel for this bed, halting player movement, unless the current actor is in
 * combat or the last activation was under a second ago.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using KGFUtils;

public class Bed : MonoBehaviour {
	
	#region protected

	protected float timeLastActivate = 0f;

	#endregion

	#region Startup and Shutdown

	// Use this for initialization
	void Start () {
		
	}

	#endregion

	#region API

	void onActivate() {

		// Since timeLastActivate starts at 0, this also ignores activations in the first second of
		// play.
		if(Time.time - timeLastActivate < 1f ) {
			return;
		}

		timeLastActivate = Time.time;
		
		StartCoroutine(doActivate() );
	}

	protected IEnumerator doActivate() {

		if( PlayerInterface.instance.currentActor.isInCombat() == false) {
		
			PlayerInterface.instance.stopMovement();
			GuiRestPanel.instance.setTargetBed(this);
			SimpleGUI.instance.showOnlyElementsWithTag("GuiRest");
		}
		
		yield return null;
	}

	#endregion
}
