/*
 * Starts a climb for the current actor when activated: sets its climbing and climb-down flags,
 * zeroes gravity, then two frames later moves and turns it to match tStart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using KGFUtils;
public class Climbable : MonoBehaviour {

	public Transform tStart;

	public bool climbDown = false;

	#region Startup and Shutdown

	// Use this for initialization
	void Start () {
		
	}

	#endregion

	#region API

	public void onActivate() {
		// Only an actor that is not already climbing starts, so activating again mid-climb does
		// nothing.
		if(PlayerInterface.instance.currentActor.isClimbing == false) {
			StartCoroutine(startClimbing(PlayerInterface.instance.currentActor));
		}
	}

	IEnumerator startClimbing(GameActor actor) {
		if(actor.isPlayer() ) {
			PlayerInterface.instance.stopMovement();
		}
		actor.isClimbing = true;
		actor.isClimbingDown = climbDown;
		actor.gravity = 0f;
		yield return null;
		yield return null;
		actor.myTransform.position = tStart.position;
		actor.myTransform.rotation = tStart.rotation;
	}

	#endregion

	// Update is called once per frame
	void Update () {
		
	}
}
