/*
 * Steps to the next entry in LanguageMgr.Languages, wrapping to the first, and labels the button
 * from LanguageDesc using the index read from PlayerPrefs.
 */
using UnityEngine;

public class BtnLanguageToggle : SimpleEventHandler {
	public override void onEvent( SimpleGUIElement elem ) {
		int languageIndex = PlayerPrefs.GetInt( MyGameMgr.OPTION_LANGUAGE, 0 );
		languageIndex++;
		// With three languages, index 2 advances to 3 and wraps back to 0.
		if ( languageIndex >= LanguageMgr.Languages.Length ) { languageIndex = 0; }
		
		LanguageMgr.setCurrentLanguage( LanguageMgr.Languages[ languageIndex ] );
		
		updateLabel( elem );
	}
	
	public override void onShowElement( SimpleGUIElement elem ) {
		updateLabel( elem );
	}
	
	protected void updateLabel( SimpleGUIElement elem ) {
		int languageIndex = PlayerPrefs.GetInt( MyGameMgr.OPTION_LANGUAGE, 0 );
		string strLanguage = LanguageMgr.LanguageDesc[ languageIndex ];
		elem.setLabelText( strLanguage );
	}
}
