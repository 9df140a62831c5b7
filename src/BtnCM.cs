/*
 * An event handler whose button event does nothing.
 */
using UnityEngine;

public class BtnCM : SimpleEventHandler {
	
	public override void onEvent( SimpleGUIElement elem ) {
	}
}
