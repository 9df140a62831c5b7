/*
 * Cycles the stored lighting quality through 0 to 4 on each accepted tap and labels the button
 * with the matching MyGameMgr.LightingQuality name.
 */
using UnityEngine;

public class BtnLightingQualityToggle : SimpleEventHandler {
	private float timeLastChange;
	
	public override void onEvent( SimpleGUIElement elem ) {
		// Debounce if the user taps the button too fast.
		if ( elem.elemData1 == "LightingQuality" && Time.realtimeSinceStartup - timeLastChange > 0.5f ) {
			// Reached only when elemData1 is "LightingQuality" and over 0.5 seconds of real time
			// have passed since the last accepted tap.
			timeLastChange = Time.realtimeSinceStartup;
			
			int lightingQuality = PlayerPrefs.GetInt( MyGameMgr.OPTION_LIGHTING_QUALITY, MyGameMgr.getOptionDefaultInt( MyGameMgr.OPTION_LIGHTING_QUALITY ) );
			lightingQuality++;
			// A value of 4 steps to 5 and wraps to 0, keeping the stored setting within 0 to 4.
			if ( lightingQuality > 4 ) {
				lightingQuality = 0;
			}
			PlayerPrefs.SetInt( MyGameMgr.OPTION_LIGHTING_QUALITY, lightingQuality );
			updateLabel( elem );
		}
	}
	
	public override void onShowElement( SimpleGUIElement elem ) {
		updateLabel( elem );
	}
	
	protected void updateLabel( SimpleGUIElement elem ) {
		MyGameMgr.LightingQuality lightingQuality = ( MyGameMgr.LightingQuality ) PlayerPrefs.GetInt( MyGameMgr.OPTION_LIGHTING_QUALITY, MyGameMgr.getOptionDefaultInt( MyGameMgr.OPTION_LIGHTING_QUALITY ) );
		string strLightingQuality = lightingQuality.ToString();
		// Underscores in the enum name are shown as spaces.
		strLightingQuality = strLightingQuality.Replace( "_", " " );
		elem.setLabelText( strLightingQuality );
	}
}
