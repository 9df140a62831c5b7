/*
 * Flips the action-wheel option between fixed and floating, stores it in PlayerPrefs and labels
 * the button to match.
 */
using UnityEngine;

public class BtnActionStyleToggle : SimpleEventHandler {
	
	public override void onEvent( SimpleGUIElement elem ) {
		// The saved value is reread first, defaulting to fixed (1), so the flip always starts from
		// what is stored.
		MyGameMgr.optionActionWheelFixed = GameUtil.convertIntToBool( PlayerPrefs.GetInt( MyGameMgr.OPTION_ACTION_WHEEL_FIXED, 1 ) );
		MyGameMgr.optionActionWheelFixed = !MyGameMgr.optionActionWheelFixed;
		PlayerPrefs.SetInt( MyGameMgr.OPTION_ACTION_WHEEL_FIXED, GameUtil.convertBoolToInt( MyGameMgr.optionActionWheelFixed ) );
		
		updateLabel( elem );
	}
	
	public override void onShowElement( SimpleGUIElement elem ) {
		updateLabel( elem );
	}
	
	protected void updateLabel( SimpleGUIElement elem ) {
		if ( MyGameMgr.optionActionWheelFixed ) {
			elem.setLabelText( "Fixed" );
		} else {
			elem.setLabelText( "Floating" );
		}
	}
}
