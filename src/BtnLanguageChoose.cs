/*
 * Sets the language named in elemData1 and marks language selection as done through
 * EvtWaitForLang.
 */
using UnityEngine;

public class BtnLanguageChoose : SimpleEventHandler {
	
	public override void onEvent( SimpleGUIElement elem ) {
		LanguageMgr.setCurrentLanguage( elem.elemData1 );
		EvtWaitForLang.isLangDone = true;
	}
	
	public override void onShowElement( SimpleGUIElement elem ) {
	}
}
