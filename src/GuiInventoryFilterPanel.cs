/*
 * Listener for the inventory filter panel. At Start it registers with the SimpleGUIContainer on
 * the same object, and after the container is shown it makes the container's first child active.
 * Its other callbacks do nothing.
 */
using UnityEngine;

public class GuiInventoryFilterPanel : SimpleEventHandler, ContainerListener {
	protected SimpleGUIContainer myContainer;

	public GuiInventoryFilterPanel() {
	}

	void Start() {
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if (myContainer != null) {
			myContainer.setContainerListener(this);
		}
	}

	public void preShowContents(SimpleGUIContainer container) {
	}

	/// <summary>
	/// Expects the container to have at least one child.
	/// </summary>
	public void postShowContents(SimpleGUIContainer container) {
		myContainer.setActiveChild(container.getChildren()[0], false);
	}

	public void preHideContents(SimpleGUIContainer container) {
	}

	public void selectionChanged(SimpleGUIContainer container) {
	}

	protected void onSelect() {
	}
	
	override public void onEvent(SimpleGUIElement elem) {
	}
}
