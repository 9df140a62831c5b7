using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Older container that lays out child elements as a column, row or grid. It can draw a background,
/// highlight a tapped child and scroll its content by drag.
/// </summary>
[AddComponentMenu("SimpleGUI/SimpleGUIContainerOld")]
public class SimpleGUIContainerOld : SimpleGUIElement
{
	// Layout mode VERTICAL: Below each other in the order added. Start at top of container
	// Layout mode HORIZONTAL: Left to right in the order added. Start at left of container
	// Layout mode GRID: Rows of gridSize elements, left to right and top to bottom
	// Layout mode FIXED: Element manage their own position
	public enum LayoutMode
	{
		VERTICAL,
		HORIZONTAL,
		GRID,
		FIXED,
	}
	
	// Size of border relative to container size. Scale from 0 - 1
	public float relBorder = 0.02f;
	
	// Amount of space relative to container size between elements. Scale from 0 - 1
	public float relPadding = 0.02f;
	
	// Relative size of container. Scale from 0 - 1
	public Vector2 relSize;
	protected Vector2 size;

	// Background quad drawn behind the container (optional)
	public bool showBackground = false;
	public Material matBackground;
	
	// Clip contents to container size
	public bool clipContents = false;
	
	// Layout mode
	public LayoutMode layoutMode = LayoutMode.VERTICAL;
	
	// Number of elements in each dimension when LayoutMode.GRID
	public int gridSize = 2;
	
	// Centers elements in X axis (treats container as a table, row / column cells. all cells are of the size of the largest element in the container)
	public bool layoutAlignCenter = false;
	
	// resize container to smallest size enclosing its contents
	public bool autoResize = false;
	
	// Enable scrolling 
	public bool scrollable = false;
	public float speed = 0.4f;				
	public float maxAcceleration = 0.1f;	// if scroll wheel accelration is not used. clamp speed to this value
	public float followSpeed = 0.2f;			
	public Vector3 translationVector = new Vector3(0, 1, 0);
	public bool scrollWheelAcceleration = true;	// scroll wheel increases speed faster if repeated quickly					
	
	// Enable selection of elements
	public bool enableSelection = false;
	public bool resetSelectionOnScroll = true;
	public ContainerListener containerListener;
	
	// Background quad drawn behind the selected element (optional)
	public Material matHilight;	
	protected SimpleGUIElement selection;
	
	// is filled with container's screen rect
	protected Vector4 myClipRect;
	
	// contains quad with background graphic. initialized in init()
	protected SimpleQuad quadBg;
	protected SimpleQuad quadHilight;
	
	// check if user drags or taps with selection enabled
	protected Vector2 posActivated;
	protected Vector2 posReleased;

	// the following vars are used for scrolling
	protected float layoutSizeY;				// size of container along th Y-axis
	protected Vector3 targetScrollPos;			// position before scrolling. used when adding translation to current position
	protected float timer;						// used to determine the strength of scrolling when using scroll wheel. quick repeated scrolling means stronger scrolling
	protected float translation;				// amount of translation to apply this frame
	protected float position;					// virtual position (i.e. if we would scroll linearly this would be the current position)
	protected float target;						// virtual target (the point we are trying to translate towards)
	protected float falloff;					// distance between position and target. (Think: we are trying to vibrate / bounce towards target with the strongest oscillations being the furthest away from target for more intuitive/natural feedback)
	protected float input;						// user input for this frame
	protected bool scrollDone;					// set to true when target is reached (important for clean transition when user just released the container)
	protected bool grabbed;						// if the container has been touched by user this is true (and we are currently scrolling)
	protected float scrollY;					// member used for the above code (scroll input)
	public float minY;							// user defined min scroll Y position
	public float maxY;							// user defined maz scroll Y position
	
	public SimpleGUIContainerOld()
	{
	}
	
	/// <summary>
	/// The size is computed before the quads are created because createBackground copies it into
	/// quadBg. Only selecting or scrolling containers are registered with true.
	/// </summary>
	public override void init()
	{
		if(initialized)
			return;
		
		base.init();
		
		this.size = screenSizeToWorldSize(relToScreen(this.relSize));
		
		if(showBackground)
			createBackground();
		if(enableSelection)
			createHilight();
		
		if(enableSelection || scrollable)
			SimpleGUI.instance.addElement(this, true);
		else
			SimpleGUI.instance.addElement(this, false);
	}
	
	// Instantiate a quad for the background of the container
	protected void createBackground()
	{
		GameObject obj = new GameObject("ContainerBackground");
				
		quadBg = (SimpleQuad)obj.AddComponent(typeof(SimpleQuad));
		quadBg.mat = this.matBackground;
		quadBg.size = this.size;
		quadBg.anchorPoint = this.anchorPoint;
		quadBg.guiLayer = this.guiLayer;
		quadBg.relPos = Vector2.zero;
		quadBg.useAutoLayout = false;
		
		obj.transform.parent = this.myTransform;

		quadBg.init();
	}

	// Instantiate a quad to draw the hilight behind a selected element
	protected void createHilight()
	{
		if(this.matHilight != null)
		{
			GameObject obj = new GameObject("ContainerHilight");
					
			quadHilight = (SimpleQuad)obj.AddComponent(typeof(SimpleQuad));
			quadHilight.mat = this.matHilight;
			quadHilight.anchorPoint = this.anchorPoint;
			quadHilight.guiLayer = this.guiLayer + 1;
			quadHilight.relPos = Vector2.zero;
			quadHilight.useAutoLayout = false;
			
			obj.transform.parent = this.myTransform;
			
			quadHilight.init();
		}
	}
	
	/// <summary>
	/// Children are shown before layout() runs, so the layout and screen rect are computed for
	/// elements that are already enabled.
	/// </summary>
	public override void show(bool immediate)
	{
		this.isEnabled = true;
		
		foreach(SimpleGUIElement elem in this.listChildren)
			elem.show(immediate);

		if(this.textLabel != null)
			this.textLabel.show(immediate);
		
		onShow();
		
		this.layout();
		calcScreenRect();
		
		if(this.effectShow != null)
			this.effectShow.execute(this);
	}
	
	public override void onShow()
	{
		if(this.clipContents)
		{
			calcScreenRect();
			myClipRect = new Vector4(r.left, r.bottom, r.right, r.top);
			foreach(SimpleGUIElement elem in this.listChildren)	// clip all children if clipContents = true
				elem.setClipRect(myClipRect);
		}
	}
	
	/// <summary>
	/// When a hide effect runs, children and label are not hidden here; that is left to the effect.
	/// isEnabled is cleared first, in both cases.
	/// </summary>
	public override void hide(bool immediate)
	{
		this.isEnabled = false;
		
		if(this.effectHide != null && !immediate)
			this.effectHide.execute(this);
		else
		{
			foreach(SimpleGUIElement elem in this.listChildren)
				elem.hide(immediate);

			if(this.textLabel != null)
				this.textLabel.hide(immediate);

			onHide();
		}
	}
	
	public override void onHide()
	{
	}
	
	public void animateToPositionGuiRelative2(Vector2 relPos, float delayTime, float animTime)
	{	
		StartCoroutine(AnimatePositionContainerGui(relPos, delayTime, animTime));
	}

	/// <summary>
	/// The delay is checked before it is decremented, so a delay of 0 starts at once without
	/// waiting a frame. Each step lerps from the current relPos, so motion eases out and only lands
	/// exactly when t reaches 1.
	/// </summary>
	public IEnumerator AnimatePositionContainerGui(Vector2 targetRelPos, float delayTime, float animTime)
	{		
		bool done = false;
		float currentTime = delayTime;
		
		while(!done)
		{	
			if(currentTime <= 0)
				done = true;
			else
				yield return null;
			
			currentTime -= SimpleGUI.instance.timeDeltaReal;
		}
		
		done = false;
		currentTime = 0;
		float t = 0;
		while(!done)
		{	
			t = currentTime / animTime;
			
			// if we reach the target: clamp t to ensure correct placement and terminate
			if(t >= 1)
			{
				t = 1;
				done = true;
			}
			this.relPos = Vector2.Lerp(this.relPos, targetRelPos, t);
			currentTime += SimpleGUI.instance.timeDeltaReal;
		  	layout();
			yield return null;
		}
		layout();
	}
	
	public void sortElements()
	{
		Util.InsertionSort<SimpleGUIElement>(listChildren, SimpleGUIElement.Compare);	// sort by order value
	}
	
	public List<SimpleGUIElement> getChildren()
	{
		return listChildren;
	}
	
	/// <summary>
	/// Order matters. Children lay themselves out first so their rects have sizes. calcScreenRect
	/// can then merge them when autoResize is set, and only then are children placed. Every layout
	/// clears the selection.
	/// </summary>
	public override void layout()
	{
		updatePosition();
		sortElements();
		
		// position all children
		foreach(SimpleGUIElement elem in this.listChildren)
		{
			elem.layout();
		}
		
		// figure out container's size
		calcScreenRect();
		
		// position children according to layout settings vertically or horizontally	
		if(this.layoutMode == LayoutMode.VERTICAL)
		{
			layoutVertical();
		}
		else if(this.layoutMode == LayoutMode.HORIZONTAL)
			layoutHorizontal();
		else if(this.layoutMode == LayoutMode.GRID)
			layoutGrid();
		else if(this.layoutMode == LayoutMode.FIXED)
		{
		}

		if(this.showBackground)
		{
			// Recomputed because children have moved since the first call.
			calcScreenRect();
			
			// resize background quad
			if(autoResize)
			{
				Vector2 s = screenSizeToWorldSize(r.getSize());
				this.quadBg.setSize(s);
			}
			
			this.quadBg.updatePosition();
		}

		// seta the selection rect for any selected element (if enabled)
		if(this.enableSelection)
			setSelection(-1);	// default selection is none
	}
	
	/// <summary>
	/// With no children the rect is all zeros, even when relSize is set.
	/// </summary>
	public override void calcScreenRect()
	{
		if(listChildren.Count < 1)		
		{
			r.Set(0, 0, 0, 0);
			return;
		}
		
		// calculate a rect which encapsulates the container
		if(this.autoResize)
		{
			int i = 0;
			
			// merge the rect of all children
			foreach(SimpleGUIElement elem in listChildren)
			{
				RectLL er = elem.r;
				if(i == 0)
					r.Set(er.left, er.bottom, er.getWidth(), er.getHeight());
				else
					r.merge(er);
				i++;
			}
			
			// add border (as pixel offset screen)
			Vector2 borderOffset = getBorderScreenOffset();
			// The Y border offset is negative, so -2 makes it positive. For example, an offset of
			// (10, -8) grows the rect by 20 wide and 16 high.
			r.expand(borderOffset.x * 2, borderOffset.y * -2);
		}
		else	// Size irrelevant to children
		{
			Vector2 scrPos = guiToScreen(this.relPos);
			Vector2 scrSize = relToScreen(this.relSize);
			r.Set(scrPos.x, scrPos.y - scrSize.y, scrSize.x, scrSize.y);
		}
	}
	
	// Calculates the offset from the element origin to the container child origin according to border. (expressed in VIRTUAL SCREEN SPACE)
	public Vector2 getBorderScreenOffset()
	{
		// Y is negated so the child origin moves right and down from the container's top-left
		// corner.
		return relToScreen(new Vector2(relBorder, -relBorder));
	}

	// Calculates the offset from the element origin to the container child origin according to border.
	public Vector2 getBorderRelOffset()
	{
		return new Vector2(relBorder, -relBorder);
	}
	
	// Returns a Vector with the maximum X and Y dimension of elements contained by the container
	protected virtual Vector2 getMaxDims()
	{
		Vector2 maxDim = Vector2.zero;
		foreach(SimpleGUIElement elem in this.listChildren)
		{
			if(elem.useAutoLayout == false)
				continue;
			
			if(elem.r.getWidth() > maxDim.x)
				maxDim.x = elem.r.getWidth();
			if(elem.r.getHeight() > maxDim.y)
				maxDim.y = elem.r.getHeight();
		}
		
		return maxDim;
	}
	
	/// <summary>
	/// Each child starts at the bottom edge of the previous one plus padding, so mixed heights
	/// stack without overlap.
	/// </summary>
	protected virtual void layoutVertical()
	{
		// position children vertically. first determine where to start from border of container (based on anchor point, places "cursor" there)
		Vector2 cursorPos = guiToScreen(getInheritedPos());
		cursorPos += getBorderScreenOffset();
		
		float layoutPosY = myTransform.position.y;
		
		// padding between each element, applied downwards only
		Vector2 padding = relToScreen(new Vector2(0, -relPadding));
											   
		// find max dimensions to determine left edge of centered layout
		Vector2 maxDim = getMaxDims();
		
		SimpleGUIElement firstElement = null;
		SimpleGUIElement lastElement = null;
		
		// position all children in column according to ordef of being added
		foreach(SimpleGUIElement elem in this.listChildren)
		{
			if(elem.useAutoLayout == false)	// dont manage position of elements flagged for this
			{
				elem.updatePosition();
				continue;
			}
			
			Vector2 posElem = cursorPos;
			// center element according to layoutAlignCenter settings
			if(layoutAlignCenter)
				posElem.x += maxDim.x*0.5f - elem.r.getWidth()*0.5f;
						
			elem.setPositionScreenAbsolute(posElem);	// position this child
			elem.positionLabel();
						
			// decrement cursor
			cursorPos.y = elem.r.getLowerLeft().y;
			cursorPos += padding;
			
			// store first and last element in layout to set up scroll party in next step
			if(!firstElement)
				firstElement = elem;
			lastElement = elem;
		}

		// determine scrollable bounds
		layoutPosY = myTransform.position.y;
		if(firstElement)
			layoutPosY = firstElement.getTransform().position.y;
		float maxLayoutPosY = layoutPosY;
		
		if(lastElement)
			maxLayoutPosY = lastElement.getTransform().position.y - lastElement.getWorldSize().y;
		
		// Scrollable extent in world units, from the top of the first child to the bottom of the
		// last. Each layout resets the scroll state and overwrites minY and maxY.
		this.layoutSizeY = layoutPosY - maxLayoutPosY;
		
		// reset
		this.target = 0.0f;
		this.position = 0.0f;		
		this.minY = layoutPosY;
		this.maxY = this.minY + this.layoutSizeY;
	}
	
	protected virtual void layoutHorizontal()
	{
		// position children horizontally. first determine where to start from border of container (based on anchor point, places "cursor" there)
		Vector2 cursorPos = guiToScreen(getInheritedPos());
		
		// move right by border size (we position children relative to their inheritedPos. to position them relative to our own pos we offset first)
		cursorPos += getBorderScreenOffset();
		
		// padding between each element (or grid)
		Vector2 padding = relToScreen(new Vector2(relPadding, 0));
		
		// position all children in a row according to ordef of being added
		foreach(SimpleGUIElement elem in listChildren)
		{
			if(elem.useAutoLayout == false)	// dont manage position of elements flagged for this
			{
				elem.updatePosition();
				continue;
			}
			
			elem.setPositionScreenAbsolute(cursorPos);	// position this child
			
			// advance cursor
			cursorPos.x += elem.r.getWidth();
			cursorPos += padding;
		}
	}
	
	/// <summary>
	/// A row wraps after gridSize auto-layout children. A gridSize of 0 or less never wraps, so
	/// every child ends up in one row.
	/// </summary>
	protected virtual void layoutGrid()
	{
		// position children horizontally. first determine where to start from border of container (based on anchor point, places "cursor" there)
		Vector2 cursorPos = guiToScreen(getInheritedPos());
		
		// move right by border size (we position children relative to their inheritedPos. to position them relative to our own pos we offset first)
		cursorPos += getBorderScreenOffset();
		
		// save x start position
		float resetPos = cursorPos.x;
		
		// padding between each element (or grid)
		Vector2 paddingX = relToScreen(new Vector2(relPadding, 0));
		Vector2 paddingY = relToScreen(new Vector2(0, -relPadding));
			
		// save max height to determine new line y placement
		float maxY = 0;
		int gridIndexX = 0;
		int gridIndexY = 0;
		// position all children in rows according to ordef of being added
		foreach(SimpleGUIElement elem in listChildren)
		{
			if(elem.useAutoLayout == false)	// dont manage position of elements flagged for this
			{
				elem.updatePosition();
				continue;
			}
			
			elem.setPositionScreenAbsolute(cursorPos);	// position this child
			
			// advance cursor
			cursorPos.x += elem.r.getWidth();
			
			// determine max height
			maxY = Mathf.Max(elem.r.getHeight(), maxY);
			// add horizontal padding
			cursorPos += paddingX;
					
			gridIndexX++;
			if(gridIndexX == gridSize)
			{
				gridIndexX = 0;
				// maxY is never reset between rows, so each row steps down by the tallest child
				// seen so far.
				cursorPos.y -= maxY;	// move down one row
				cursorPos += paddingY;	// add vertical padding
				cursorPos.x = resetPos;
				gridIndexY++;	// keep track of number of rows
			}
		}
	}
	
	public override bool isInBounds(Vector2 pos, int fingerId)
	{
		if(r.Contains(pos))
			return true;

		return false;
	}
	
	public override bool isContainer()
	{
		return true;
	}
	
	// Destroy all child GOs, clear list (warning: WILL neuter clipRects shared by children)
	public void destroyContents()
	{
		// remove content
		foreach(SimpleGUIElement elem in this.listChildren)
			GameObject.Destroy(elem.gameObject);
		
		this.listChildren.Clear();
		
		setSelection(-1);
	}
	
	public void clearChildren(bool hideChildren, Transform tNewParent)
	{
		selection = null;
		foreach(SimpleGUIElement elem in this.listChildren)
		{
			// Detaches each child so it survives this container's destruction.
			elem.clearParent(tNewParent);	// if we don't clear parent the elem will still be removed when container is destroyed
			if(hideChildren)
			{	
				elem.hide(true);	// silently hide children. they are destroyed when root is destroyed eventually. this is necessary to not have the shared hilight effect material reset all invisible clip rects
			}
		}
		this.listChildren.Clear();
		
		this.setSelection(-1);
	}
	
	/// <summary>
	/// The index counts only auto-layout children, the same way processSelect counts. A negative or
	/// out-of-range index leaves the selection null and the highlight hidden.
	/// </summary>
	public virtual void setSelection(int index)
	{
		if(this.quadHilight != null)
		{
			if(index < 0)
				this.quadHilight.hide(true);
			else
				this.quadHilight.show(true);
		}
		
		int idx = 0;
		foreach(SimpleGUIElement elem in listChildren)
		{
			if(elem.useAutoLayout == false)
				continue;
			
			if(idx == index)
			{
				selection = elem;
				elem.calcScreenRect();
				
				// position and size hilight
				if(this.quadHilight != null)
				{
					Vector2 cursorPos = guiToScreen(getInheritedPos());
					cursorPos += getBorderScreenOffset();
					
					// The highlight spans the widest child and the selected child's height. It is
					// aligned to the container's left border, not to the child.
					quadHilight.setSize(screenSizeToWorldSize(new Vector2(getMaxDims().x, elem.r.getSize().y)));
					quadHilight.setPositionScreenAbsolute(new Vector2(cursorPos.x, elem.r.getUpperLeft().y));
				}

				return;
			}
			
			idx++;
		}
		
		selection = null;
		
		// no hilight when no elem is selected
		if(this.quadHilight != null)
			this.quadHilight.hide(true);
	}

	public SimpleGUIElement getSelection()
	{
		return selection;
	}
	
	public void setContainerListener(ContainerListener listener)
	{
		containerListener = listener;
	}
	
	// Check if touch occured inside container. if container is scrollable this return true since we need to process eventual scrolling
	public override bool processActivated(Vector2 pos, int fingerId)
	{
		posActivated = pos;
		if(this.scrollable)
		{
			grabbed = true;
			targetScrollPos = myTransform.localPosition;
			StopCoroutine("scrollContainer");
			StartCoroutine("scrollContainer");
		}
		return true;
	}
	
	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		// only process scrolling here
		targetScrollPos.y += posDelta.y * 0.03f;
		// The drag is normalised by screen height. For example, 54 px on a 1080 px screen gives
		// 0.05.
		scrollY = posDelta.y / Screen.height;
		return true;
	}
	
	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		if(this.scrollable)
		{
			grabbed = false;
			StopCoroutine("scrollContainer");
		}
		
		print("container deactivated");

		return true;
	}
	
	
	public override bool processReleased(Vector2 pos, int fingerId)
	{
		posReleased = pos;
		// Tap on container that does not scroll will select the over element of the container
		if(this.enableSelection)
		{
			// The tap tolerance is 5% of screen height, 54 px at 1080. A longer movement counts as
			// a drag.
			if(Vector2.Distance(posActivated, posReleased) <= Screen.height*0.05f) // checking for dragging movement
				processSelect(pos);
			else if(resetSelectionOnScroll)
				setSelection(-1);
		}
		
		if(this.scrollable)
		{
			grabbed = false;
		}
		print("container released");
		return true;
	}
	
	protected virtual void processSelect(Vector2 pos)
	{
		print("processSelect: " + gameObject.name);
		int idx = 0;
		foreach(SimpleGUIElement elem in listChildren)
		{
			if(elem.useAutoLayout == false)
				continue;
			
			elem.calcScreenRect();
			if(elem.r.Contains(pos))
			{
				setSelection(idx);
				return;
			}
			
			idx++;
		}
		
		setSelection(-1);
	}
	
	/// <summary>
	/// Eases the content toward target. Each frame moves it by the remaining distance times
	/// followSpeed times the frame time, so motion slows near the end.
	/// </summary>
	protected IEnumerator scrollContainer()
	{
		scrollDone = false;
		scrollY = 0;
		timer = 0;
		while(!scrollDone)
		{
			timer += SimpleGUI.instance.timeDeltaReal;
			input = scrollY;
			scrollY = 0;
			
			if(this.scrollWheelAcceleration)
			{
				if(input != 0) // user input
				{
					// increase scroll strength if scrolling is repeated
					target += Mathf.Clamp((input / (timer*300.0f)) * speed, maxAcceleration*(-1), maxAcceleration);
					timer = 0; // reset
				}

			}
			else	// no acceleration
				target += Mathf.Clamp((input) *speed, maxAcceleration*(-1), maxAcceleration);
			
			// clamp
			if(target > layoutSizeY)
				target = layoutSizeY;
			else if(target < 0)
				target = 0;
			
			falloff = Mathf.Abs(position - target);
			// For example, a distance of 2 with followSpeed 0.2 and a 0.02 s frame moves 0.008.
			translation = SimpleGUI.instance.timeDeltaReal * falloff * followSpeed;
			
			// we need to translate in up or down direction. we have an internal member keeping track of the "true" posY position
			if(position + 0.001f < target)
			{
				myTransform.Translate(translationVector * translation);
				position += translation;
			}
			else if(position - 0.001f > target)
			{
				myTransform.Translate(translationVector * translation * -1);
				position -= translation;
			}
			else if(!grabbed) // if we arrived at the destination and the user has lifted finger we are done
				scrollDone = true;
			else if(!isEnabled) // or if element has been disabled
				scrollDone = true;			
			
			yield return null;
		}
	}
}
