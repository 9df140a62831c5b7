/*
 * Toggles inverted Y, stored in PlayerPrefs with a default of off, and labels the button Yes or
 * No.
 */
using UnityEngine;

public class BtnInvertYToggle : SimpleEventHandler {
	public override void onEvent( SimpleGUIElement elem ) {
		// Rereading the saved value first makes the flip start from what is stored, not from the
		// static field.
		MyGameMgr.optionInvertY = GameUtil.convertIntToBool( PlayerPrefs.GetInt( MyGameMgr.OPTION_INVERT_Y, 0 ) );
		MyGameMgr.optionInvertY = !MyGameMgr.optionInvertY;
		PlayerPrefs.SetInt( MyGameMgr.OPTION_INVERT_Y, GameUtil.convertBoolToInt( MyGameMgr.optionInvertY ) );
		
		updateLabel( elem );
	}
	
	public override void onShowElement( SimpleGUIElement elem ) {
		updateLabel( elem );
	}
	
	protected void updateLabel( SimpleGUIElement elem ) {
		if ( MyGameMgr.optionInvertY ) {
			elem.setLabelText( "Yes" );
		} else {
			elem.setLabelText( "No" );
		}
	}
}
