/*
 * Lists attribute rows in a pooled GUI container, one per entry in atts, and lets the player spend
 * attribute points on the selected row. Start registers the panel as the container's listener.
 * Showing the container rebuilds the rows, selects the first one and fills the labels. Each
 * selection change updates the description text and moves the increase button level with the
 * selected row. An "IncreaseAtt" event adds one to the selected attribute's base value and takes
 * one point; once no points remain, the view switches to the stats tab.
 */
using UnityEngine;

public class GuiIncreaseAttsPanel : SimpleEventHandler,
ContainerListener {

	public SimpleText txtAttDesc;
	public SimpleText txtPointsRemaining;
	public SimpleGUIElement elemBtnIncrease;
	public Attribute.AttributeId[] atts;

	protected SimpleGUIElement currentSelection = null;

	protected SimpleGUIContainer myContainer = null;


	// Use this for initialization
	void	Start () {
		myContainer = gameObject.GetComponent(typeof (SimpleGUIContainer)) as SimpleGUIContainer;
		if (myContainer != null) {
			myContainer.setContainerListener(this);
		}

	}


	#region ContainerListener implementation
	public void preShowContents (SimpleGUIContainer container)
	{
	
		refreshDisplay();
	}

	public void postShowContents (SimpleGUIContainer container)
	{
	
		// refresh values
		refreshValues();
	}

	public void preHideContents (SimpleGUIContainer container)
	{
	
	}

	public void selectionChanged (SimpleGUIContainer container)
	{

		onSelect ();
	}

	#endregion
	protected void onSelect () {


		if (myContainer.getSelection() == null) {
			// With no selection, the button keeps its own x but is moved to y 9999 instead of
			// being hidden.
			Vector2 posStart = new Vector2(0, 9999);
			posStart.x = elemBtnIncrease.r.getCenter().x;
			elemBtnIncrease.setPositionScreenAbsolute(posStart);
			return;
		}
		SimpleGUIElement selectedElem = myContainer.getSelection();
		Attribute.AttributeId attId = Attribute.convertAttributeId(selectedElem.elemData1);

		// update desc
		if (txtAttDesc.text != Attribute.attInfo[attId].desc) {
			txtAttDesc.setText (Attribute.attInfo[attId].desc);
		}

		// move add point button adjacent to selection.
		Vector2 pos = selectedElem.r.getCenter();
		// Only the vertical position follows the selected row; the button keeps its own column.
		pos.x = elemBtnIncrease.r.getCenter().x;
		elemBtnIncrease.setPositionScreenAbsolute(pos);

		refreshValues ();
	}

	public void refreshDisplay() {
		reset ();

		int order = 0;
		for (int i = 0; i < atts.Length; i++) {

			SimpleQuad quad = getNextQuad();

			// The enum name is stored as a string, and convertAttributeId turns it back into an id
			// in onSelect, refreshValues and onEvent.
			quad.elemData1 = atts[i].ToString();

			quad.containerOrder = order;
			order++;
		}
	
		myContainer.layout();
		myContainer.setSelection(0);
		refreshValues ();
	}

	protected SimpleQuad getNextQuad () {
		return (SimpleQuad)myContainer.getGuiPoolElement();
	}

	protected void reset () {
		myContainer.resetGuiPool();
	}

	protected void refreshValues () {

		// iterate children and check stats
		foreach (SimpleGUIElement elem in myContainer.getChildren()) {
			// Only auto-layout children are treated as attribute rows; every other child is
			// skipped.
			if (!elem.useAutoLayout) { continue; }
			Attribute.AttributeId attId = Attribute.convertAttributeId(elem.elemData1);

			// The base value is cast to int, so a base of 12.7 is shown as 12.
			elem.setLabelText(Attribute.attInfo[attId].name.ToUpper() + "  " + (int)PlayerInterface.instance.currentActor.attMgr.getAttribute(attId).getBaseValue());
		}

		// update spend points
		txtPointsRemaining.setText("Attribute Points <color=cyan>" + PlayerInterface.instance.currentActor.attMgr.attributePointsToSpend + "</color>");
	}

	public override void onEvent(SimpleGUIElement elem) {

		if (elem.elemData1 == "IncreaseAtt") {

			// Both checks are needed: points must remain, and a row must be selected to know which
			// attribute to raise.
			if (PlayerInterface.instance.currentActor.attMgr.attributePointsToSpend > 0 && myContainer.getSelection() != null) {
				Attribute.AttributeId attrId = Attribute.convertAttributeId(myContainer.getSelection().elemData1);
				// take attribute point.
				PlayerInterface.instance.currentActor.attMgr.getAttribute(attrId).modifyBase (1f);
				PlayerInterface.instance.currentActor.attMgr.attributePointsToSpend -= 1;
				refreshValues ();
			}

			// This check also runs when no point was spent, so pressing the button with zero
			// points left still switches to the stats view.
			if (PlayerInterface.instance.currentActor.attMgr.attributePointsToSpend <= 0) {
				// switch to stats
				SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiStats");
			}

		}

	}

	}
