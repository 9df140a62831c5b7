/*
 * Adds an optional highlight quad to a simple GUI object. When a highlight material is assigned,
 * init builds a child quad one layer above the object. On show, the quad is sized and placed over
 * the object's screen rectangle if enableHilight is set, and on hide it is hidden.
 */
using UnityEngine;

/// <summary>
/// A Simple GUI Object that has a hilight
/// </summary>
[AddComponentMenu("SimpleGUI/SimpleObjectWithHilight")]
public class SimpleObjectWithHilight : SimpleObject
{
	public override void init()
	{
		if (initialized)
			return;
		
		base.init();
		
		//create hilight
		if (matHilight != null)
		{
			// This is the only call to createHilight, so a material assigned after init never gets
			// a quad.
			createHilight();
		}
	}
	
	public void setHilighted(bool b)
	{
	}
	
	//create a quad with the same size as the object
	private void createHilight()
	{
		if (matHilight != null)
		{		
			//need to create whole object here	
			GameObject objHilight = new GameObject("ContainerHilight");
			quadHilight = (SimpleQuad) objHilight.AddComponent(typeof(SimpleQuad));
					
			quadHilight.mat = matHilight;
			quadHilight.anchorPoint = anchorPoint;
			// One layer above the owner so the highlight draws over it.
			quadHilight.guiLayer = guiLayer+1;
			quadHilight.relPos = new Vector2(0.0f, 0.0f);
			quadHilight.useAutoLayout = false;
			objHilight.transform.parent = myTransform;
			//create quad
			quadHilight.init();
		}
	}
	
	public override void onShow()
	{
		if (myRenderer != null)
		{
			myRenderer.enabled = true;
			calcScreenRect();
		}
		
		if (quadHilight != null)
		{
			if (enableHilight)
			{
				quadHilight.show(true);
				// The screen rectangle r, refreshed by calcScreenRect above, is converted to world
				// size so the quad covers the object.
				quadHilight.setSize(screenSizeToWorldSize(r.getSize()));
				quadHilight.setPositionScreenAbsolute(new Vector2(r.getUpperLeft().x, r.getUpperLeft().y));				
			}	
		}
		
	}	
	
	public override void onHide()
	{
		if (myRenderer != null)
		{
			myRenderer.enabled = false;
		}
		
		if (quadHilight != null)
		{
			quadHilight.hide(false);
		}
	}
	
	public Material matHilight			= null;
	public bool enableHilight			= false;
	
	protected SimpleQuad quadHilight	= null;
}
