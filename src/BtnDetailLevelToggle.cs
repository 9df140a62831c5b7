/*
 * Cycles the stored detail level through 0 to 4 on each accepted tap and labels the button with
 * the matching MyGameMgr.DetailLevel name.
 */
using UnityEngine;

public class BtnDetailLevelToggle : SimpleEventHandler {
	private float timeLastChange;
	
	public override void onEvent( SimpleGUIElement elem ) {
		// Debounce if the user taps the button too fast.
		if ( elem.elemData1 == "DetailLevel" && Time.realtimeSinceStartup - timeLastChange > 0.5f ) {
			// Only a tap on an element whose elemData1 is "DetailLevel", more than half a second
			// after the last accepted one, gets here.
			timeLastChange = Time.realtimeSinceStartup;
			
			int level = PlayerPrefs.GetInt( MyGameMgr.OPTION_DETAIL_LEVEL, MyGameMgr.getOptionDefaultInt( MyGameMgr.OPTION_DETAIL_LEVEL ) );
			level++;
			// Wraps past the top, e.g. 4 + 1 gives 0, so the stored value stays within 0 to 4.
			if ( level > 4 ) {
				level = 0;
			}
			PlayerPrefs.SetInt( MyGameMgr.OPTION_DETAIL_LEVEL, level );
			updateLabel( elem );
		}
	}
	
	public override void onShowElement( SimpleGUIElement elem ) {
		updateLabel( elem );
	}
	
	protected void updateLabel( SimpleGUIElement elem ) {
		MyGameMgr.DetailLevel detailLevel = ( MyGameMgr.DetailLevel ) PlayerPrefs.GetInt( MyGameMgr.OPTION_DETAIL_LEVEL, MyGameMgr.getOptionDefaultInt( MyGameMgr.OPTION_DETAIL_LEVEL ) );
		string strDetailLevel = detailLevel.ToString();
		// Underscores in the enum name become spaces for display.
		strDetailLevel = strDetailLevel.Replace( "_", " " );
		elem.setLabelText( strDetailLevel );
	}
}
