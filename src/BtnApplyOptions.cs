/*
 * Applies the chosen options, then returns to the in-game menu tabs during play or to the main
 * menu otherwise.
 */
using UnityEngine;

public class BtnApplyOptions : SimpleEventHandler {
	public override void onEvent( SimpleGUIElement elem ) {
		( ( MyGameMgr ) MyGameMgr.getInstance() ).applyOptions();
		
		if ( MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY ) {
			SimpleGUI.instance.showOnlyElementsWithTags( "GuiMenuTabs", "GuiGameMenu" );
		} else {
			SimpleGUI.instance.showOnlyElementsWithTag( "GuiMainMenu" );
		}
	}
}
