/*
 * Filters the crafting recipe panel by the attribute named in elemData1, or clears the filter when
 * Util.isValid rejects it, then refreshes the panel.
 */
using UnityEngine;

public class BtnCraftingFilter : SimpleEventHandler {
	
	public GuiCraftRecipePanel	guiToFilter;
	
	public override void onShowElement( SimpleGUIElement elem ) {
	}

	public override void onEvent(SimpleGUIElement elem)
	{
		if ( Util.isValid( elem.elemData1 ) ) {
			guiToFilter.setFilterAttribute( Attribute.convertAttributeId( elem.elemData1 ) );
		} else {
			guiToFilter.clearFilter();
		}
		guiToFilter.refreshContents();
	}
	
}
