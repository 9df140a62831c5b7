/*
 * When shown and enabled, the button hides itself if the current actor has no attribute points
 * left to spend.
 */
using UnityEngine;

public class BtnAttPointsListener : SimpleEventHandler {

	// Use this for initialization
	void Start () {	
	}
	
	public override void onShowElement(SimpleGUIElement elem)
	{
		if ( elem.isEnabled ) {
			if ( PlayerInterface.instance.currentActor.attMgr.attributePointsToSpend < 1 ) {
				elem.hide( true );
			}
		}
	}
	
}
