/*
 * When notified that the cut scene is complete, sends the game to the "HouseStart" location,
 * passing 0.5f; the fade callbacks do nothing.
 */
using UnityEngine;

public class IntroCutSceneComplete : MonoBehaviour {
	public IntroCutSceneComplete() {
	}

	public void notifyCutSceneComplete() {
		MyGameMgr.getInstance().travelToLocation(LocationDefMgr.getLocationDef("HouseStart"), 0.5f);
	}

	public void onFadeOutStart() {
	}

	public void onFadeOutComplete() {
	}
}
