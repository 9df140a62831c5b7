/*
 * Adds controller navigation to SimpleGUIContainer for children placed freely in two dimensions.
 * processController tries up to four axes through the inherited processControllerAxis. On a press
 * of the control button it then either simulates a selection press or a nav press. onNavDir takes
 * a direction and moves to the nearest child whose center lies ahead of the current one, or to the
 * default child when nothing is current. setNavElement then either presses a button at once or
 * moves the hilight quad onto the element.
 */
using UnityEngine;

public class SimpleGUIContainerTalents : SimpleGUIContainer 
{
	public SimpleGUIContainerTalents()
	{
	}
	
	public InputHandler.ControllerInput controlAxis3;
	public InputHandler.ControllerInput controlAxis4;
	
	/// <summary>
	/// The chain relies on &amp;&amp; short-circuiting: an axis is only tried when every earlier
	/// axis is set and returned false, and a None axis stops the checks after it.
	/// </summary>
	public override void processController()
	{
		// check control axis 1 and 2
		if(controlAxis != InputHandler.ControllerInput.None && processControllerAxis(controlAxis, false) == false &&
		   controlAxis2 != InputHandler.ControllerInput.None && processControllerAxis(controlAxis2, invertControlAxis2) == false &&
		   controlAxis3 != InputHandler.ControllerInput.None && processControllerAxis(controlAxis3, false) == false && 
		   controlAxis4 != InputHandler.ControllerInput.None && processControllerAxis(controlAxis4, false) == false)
		{	// case no nav direction triggered, check for trigger button
		}
		// Selection takes precedence over nav: with enableSelection set, the press only simulates
		// a selection even when controlNav is also true.
		if(controlBtnPress != InputHandler.ControllerInput.None)
		{
			if(enableSelection)	// select
			{
				if(InputHandler.instance.mapControllerInput[controlBtnPress].getButtonDown())
		   			simulatePressSelection();
			}
			else if(this.controlNav)	// nav
			{
				if(InputHandler.instance.mapControllerInput[controlBtnPress].getButtonDown())
					simulatePressNav();
			}
		}
	}
	
	public override void onNavDir(SimpleGUIContainer.GuiNavDir navDir)
	{
		Debug.Log("NavTalents: " + navDir);
		// With no current element, the first direction input only lands on the default element,
		// whatever direction was pressed.
		if(currentNavElem == null)
		{
			SimpleGUIElement defaultElem = getDefaultNavElement();
			if(defaultElem != null)
			{
				setNavElement(defaultElem);
			}
		}
		else
		{
			SimpleGUIElement navTarget = null;
			
			if(navDir == GuiNavDir.RIGHT)	// horizontal
			{
				navTarget = findElementAtDir(currentNavElem.r.getCenter(), Vector2.right);
				if(navTarget != null)
				{
					setNavElement(navTarget);
				}
			}
			else if(navDir == GuiNavDir.LEFT)	// horizontal
			{
				navTarget = findElementAtDir(currentNavElem.r.getCenter(), -Vector2.right);
				if(navTarget != null)
				{
					setNavElement(navTarget);
				}
				
			}
			else if(navDir == GuiNavDir.UP)	// vertical
			{
				navTarget = findElementAtDir(currentNavElem.r.getCenter(), Vector2.up);
				if(navTarget != null)
				{
					setNavElement(navTarget);
				}
				
			}
			else if(navDir == GuiNavDir.DOWN)	// vertical
			{
				navTarget = findElementAtDir(currentNavElem.r.getCenter(), -Vector2.up);
				if(navTarget != null)
				{
					setNavElement(navTarget);
				}
			}
		}
	}
	
	// search for the closest center of element in front of a point in a direction
	protected SimpleGUIElement findElementAtDir(Vector2 startPos, Vector2 dir)
	{
		// dir is a unit vector, so a child qualifies when its center lies more than 0.6 screen
		// units ahead along dir, whatever its sideways offset; e.g. from (100,100) going right, a
		// center at (100.5,300) scores 0.5 and is skipped, while (101,300) scores 1 and qualifies
		// at distance about 200.
		float minDist = 99999;
		SimpleGUIElement elemResult = null;
		for(int i=0; i < listChildren.Count; ++i)
		{
			// Skips the hilight quad if it is among the children; the current element also never
			// qualifies, since its own center gives a dot product of 0.
			if(listChildren[i] != this.quadHilight)
			{
				Vector2 diff = listChildren[i].r.getCenter() - startPos;
				if(Vector2.Dot(diff, dir) > 0.6f)
				{
					float tempDist = Vector2.Distance(startPos, listChildren[i].r.getCenter());
					// The comparison is strict, so on equal distances the earlier child in the
					// list wins.
					if(tempDist < minDist)
					{
						minDist = tempDist;
						elemResult = listChildren[i];
					}
				}
			}
		}

		return elemResult;
	}
	
	protected override void setNavElement(SimpleGUIElement elem)
	{
		currentNavElem = elem;
		Debug.Log("Set nav element: " + elem.name + " data: " + elem.elemData1);

		// With controlNavPress set, a button is pressed on arrival instead of hilighted, and the
		// hilight quad stays where it was.
		if(currentNavElem is SimpleButton && controlNavPress)
		{
			SimpleButton btn = (SimpleButton)currentNavElem;
			btn.simulatePress();
		}
		else if(this.quadHilight != null)	// hilight nav element
		{
			Debug.Log("Hilight element nav element: " + elem.name + " data: " + elem.elemData1);
			this.quadHilight.tag = this.gameObject.tag;
			
			elemHilighted = elem;
			// A center-anchored element gets the quad at its center; any other anchor puts the
			// quad at the upper-left corner, built from the lower-left x and the upper-left y.
			if(elem.anchorPoint == AnchorPoint.CENTER)
			{
				this.quadHilight.setPositionScreenAbsolute(new Vector2(currentNavElem.r.getCenter().x, currentNavElem.r.getCenter().y));
			}
			else
			{
				this.quadHilight.setPositionScreenAbsolute(new Vector2(currentNavElem.r.getLowerLeft().x, currentNavElem.r.getUpperLeft().y));
			}
		}
	}
	
	/// <summary>
	/// Returns the first child in list order that is not the hilight quad, or null when there is
	/// none.
	/// </summary>
	protected override SimpleGUIElement getDefaultNavElement()
	{
		for(int i=0; i < listChildren.Count; ++i)
		{
			if(listChildren[i] != this.quadHilight)
			{
				return listChildren[i];
			}
		}
		return null;
	}
}
