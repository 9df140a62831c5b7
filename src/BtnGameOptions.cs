/*
 * Switches the GUI to the menu tabs plus the game options page.
 */
using UnityEngine;

public class BtnGameOptions : SimpleEventHandler {
	public override void onEvent( SimpleGUIElement elem ) {
		SimpleGUI.instance.showOnlyElementsWithTags( "GuiMenuTabs", "GuiOptionsGame" );
	}
}
