using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Crafting panel of a station (work table, cooking fire): names the station and limits the
/// recipe list to the station's attributes. The recipe panel does the listing and crafting.
/// </summary>
public class GuiCraftStationPanel : SimpleEventHandler {

	/// <summary>
	/// Set in Awake; the last panel to wake is the one stations use.
	/// </summary>
	public static GuiCraftStationPanel instance;

	public SimpleText txtStation;
	public GuiCraftRecipePanel guiRecipes;

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// Called by a station before it shows the panel by tag; the recipe list fills when shown.
	/// </summary>
	public void config(CraftingStation.StationType type, List<Attribute.AttributeId> atts) {
		txtStation.setText(CraftingStation.getStationDesc(type));
		guiRecipes.setStationAttributes(atts);
	}

	public override void onEvent(SimpleGUIElement elem) {
		if (elem.elemData1 == "Close") {
			SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);
		}
	}
}
