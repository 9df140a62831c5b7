using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base of every SimpleGUI element. An element sits under the SimpleGUI root and is drawn by the
/// layer camera of its guiLayer. It is placed in GUI-relative coordinates (relPos: 0..1 of the
/// screen, x from the left, y from the top), added to those of the element above it, with its
/// anchorPoint at that spot. Its screen rectangle r (pixels, y up) is what SimpleGUI hit-tests.
/// Containers hold child elements in listChildren; other elements may have a SimpleText child as
/// textLabel. Tags are the GameObject's tag.
/// </summary>
public class SimpleGUIElement : MonoBehaviour
{
	public enum AnchorPoint
	{
		UPPER_LEFT,
		UPPER_CENTER,
		UPPER_RIGHT,
		LEFT,
		CENTER,
		RIGHT,
		LOWER_LEFT,
		LOWER_CENTER,
		LOWER_RIGHT
	}

	/// <summary>
	/// Where a SimpleText label sits on its element; also sets the text's anchor.
	/// </summary>
	public enum LabelPos
	{
		CENTER,
		LEFT,
		RIGHT,
		UPPER_LEFT,
		UPPER_CENTER,
		UPPER_RIGHT,
		LOWER_LEFT,
		LOWER_CENTER,
		LOWER_RIGHT
	}

	/// <summary>
	/// Distance in front of the GUI camera given to an element that sits at or behind the camera.
	/// </summary>
	protected static float GUI_DEPTH = 10.0f;

	public Vector2 relPos = Vector2.zero;
	public AnchorPoint anchorPoint = AnchorPoint.UPPER_LEFT;
	public int guiLayer = 0;
	public bool useAutoLayout = true;
	public bool isEnabled = true;
	public bool hiddenIfController = false;
	public int containerOrder = 0;

	public string elemData1 = string.Empty;
	public string elemData2 = string.Empty;
	public int elemInt = 0;
	public float elemFloat = 0.0f;

	public GUIEffect effectShow;
	public GUIEffect effectHide;
	public GUIEffect effectActivated;
	public GUIEffect effectDeactivated;
	public GUIEffect effectReleased;
	public GUIEffect effectMouseEnter;
	public GUIEffect effectMouseLeave;

	public SimpleText textLabel;

	[HideInInspector]
	public SimpleGUIElement navUp;
	[HideInInspector]
	public SimpleGUIElement navDown;
	[HideInInspector]
	public SimpleGUIElement navLeft;
	[HideInInspector]
	public SimpleGUIElement navRight;

	/// <summary>
	/// Screen rectangle in pixels, set by calcScreenRect.
	/// </summary>
	[HideInInspector]
	public RectLL r = new RectLL();

	protected bool initialized = false;
	protected Transform myTransform;
	protected Camera myCam;
	protected Vector3 screenLL;
	protected Vector3 screenUR;
	protected List<SimpleGUIElement> listChildren = new List<SimpleGUIElement>();
	protected object dataObject;

	private Coroutine coScale;
	private Coroutine coPosition;
	private Vector3 scaleBeforeAnim = Vector3.one;
	private bool scaleAnimated = false;

	/// <summary>
	/// Orders elements by containerOrder, for sorting a container's children.
	/// </summary>
	public static int Compare(SimpleGUIElement a, SimpleGUIElement b)
	{
		return a.containerOrder.CompareTo(b.containerOrder);
	}

	/// <summary>
	/// Sets up the transform and camera. A container takes the elements directly below it as its
	/// children; any other element takes a SimpleText directly below it as its label. Subclasses
	/// register with SimpleGUI themselves.
	/// </summary>
	public virtual void init()
	{
		if (initialized)
		{
			return;
		}
		initialized = true;
		ensureRefs();

		for (int i = 0; i < myTransform.childCount; i++)
		{
			SimpleGUIElement elem = myTransform.GetChild(i).GetComponent<SimpleGUIElement>();
			if (elem == null)
			{
				continue;
			}
			if (isContainer())
			{
				addChildElement(elem);
			}
			else if (textLabel == null && elem is SimpleText)
			{
				textLabel = (SimpleText)elem;
			}
		}
	}

	protected void ensureRefs()
	{
		if (myTransform == null)
		{
			myTransform = transform;
		}
		if (myCam == null && SimpleGUI.instance != null)
		{
			myCam = SimpleGUI.instance.getCamera();
		}
	}

	public Transform getTransform()
	{
		if (myTransform == null)
		{
			myTransform = transform;
		}
		return myTransform;
	}

	/// <summary>
	/// The nearest element above this one in the transform hierarchy, or null for a top-level
	/// element.
	/// </summary>
	public SimpleGUIElement getParent()
	{
		Transform t = transform.parent;
		while (t != null)
		{
			SimpleGUIElement elem = t.GetComponent<SimpleGUIElement>();
			if (elem != null)
			{
				return elem;
			}
			t = t.parent;
		}
		return null;
	}

	/// <summary>
	/// Moves this element out from under its parent, to tNewParent (null for the scene root).
	/// </summary>
	public void clearParent(Transform tNewParent)
	{
		transform.parent = tNewParent;
	}

	public virtual void addChildElement(SimpleGUIElement elem)
	{
		if (elem == null || elem == this)
		{
			return;
		}
		if (!listChildren.Contains(elem))
		{
			listChildren.Add(elem);
		}
		if (elem.transform.parent != transform)
		{
			elem.transform.parent = transform;
		}
		// a pooled entry handed out again was hidden with its last list: it shows in a shown one
		if (isEnabled && !elem.isEnabled)
		{
			elem.show();
		}
	}

	public virtual bool isContainer()
	{
		return false;
	}

	/// <summary>
	/// True when this element is the selection (or controller focus) of the container it is in.
	/// </summary>
	public bool isContainerSelection()
	{
		SimpleGUIContainer container = getParent() as SimpleGUIContainer;
		if (container == null)
		{
			return false;
		}
		return container.getSelection() == this || container.getCurrentNavElement() == this;
	}

	public void setDataObject(object obj)
	{
		dataObject = obj;
	}

	public object getDataObject()
	{
		return dataObject;
	}

	//
	// show and hide
	//

	public void show()
	{
		show(false);
	}

	public void hide()
	{
		hide(false);
	}

	public virtual void show(bool immediate)
	{
		isEnabled = true;
		foreach (SimpleGUIElement elem in listChildren)
		{
			elem.show(immediate);
		}
		if (textLabel != null)
		{
			textLabel.show(immediate);
		}
		onShow();
		if (effectShow != null)
		{
			effectShow.execute(this);
		}
	}

	/// <summary>
	/// A hide effect, unless immediate, takes over the hiding and onHide is not called.
	/// </summary>
	public virtual void hide(bool immediate)
	{
		isEnabled = false;
		if (effectHide != null && !immediate)
		{
			effectHide.execute(this);
			return;
		}
		foreach (SimpleGUIElement elem in listChildren)
		{
			elem.hide(immediate);
		}
		if (textLabel != null)
		{
			textLabel.hide(immediate);
		}
		onHide();
	}

	public virtual void onShow()
	{
		calcScreenRect();
	}

	public virtual void onHide()
	{
	}

	public virtual void layout()
	{
		updatePosition();
	}

	//
	// text
	//

	public virtual bool hasText()
	{
		return textLabel != null;
	}

	public virtual SimpleText getTextElement()
	{
		return textLabel;
	}

	/// <summary>
	/// Sets the label's text, making a label (SimpleText child on the same layer) when there is none.
	/// </summary>
	public void setLabelText(string txt)
	{
		SimpleText t = getTextElement();
		if (t == null)
		{
			ensureRefs();
			GameObject go = new GameObject(gameObject.name + "Label");
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			go.tag = gameObject.tag;
			t = go.AddComponent<SimpleText>();
			t.guiLayer = guiLayer;
			t.text = txt;
			textLabel = t;
			t.init();
			if (!isEnabled)
			{
				t.hide(true);
			}
		}
		else
		{
			t.setText(txt);
		}
		positionLabel();
	}

	/// <summary>
	/// Puts the label on this element at the spot its labelPos names.
	/// </summary>
	public virtual void positionLabel()
	{
		if (textLabel == null || textLabel == this)
		{
			return;
		}
		ensureRefs();
		Bounds b = getWorldBounds();
		Vector3 pos = b.center;
		switch (textLabel.labelPos)
		{
			case LabelPos.LEFT:
				pos.x = b.min.x;
				break;
			case LabelPos.RIGHT:
				pos.x = b.max.x;
				break;
			case LabelPos.UPPER_LEFT:
				pos.x = b.min.x;
				pos.y = b.max.y;
				break;
			case LabelPos.UPPER_CENTER:
				pos.y = b.max.y;
				break;
			case LabelPos.UPPER_RIGHT:
				pos.x = b.max.x;
				pos.y = b.max.y;
				break;
			case LabelPos.LOWER_LEFT:
				pos.x = b.min.x;
				pos.y = b.min.y;
				break;
			case LabelPos.LOWER_CENTER:
				pos.y = b.min.y;
				break;
			case LabelPos.LOWER_RIGHT:
				pos.x = b.max.x;
				pos.y = b.min.y;
				break;
		}
		// just in front of the element
		pos.z = myTransform.position.z - 0.01f;
		textLabel.getTransform().position = pos;
		if (textLabel.initialized)
		{
			textLabel.calcScreenRect();
		}
	}

	/// <summary>
	/// Translates the label again after LanguageMgr.setCurrentLanguage.
	/// </summary>
	public virtual void onLangChange()
	{
		if (textLabel != null)
		{
			textLabel.onLangChange();
		}
	}

	public virtual void setClipRect(Vector4 clipRect)
	{
	}

	public virtual void animateColors(SimpleGUIElementAnimator anim)
	{
	}

	//
	// coordinates: GUI-relative (0..1, y down), screen (pixels, y up), world (GUI camera space)
	//

	public Vector2 guiToScreen(Vector2 guiPos)
	{
		return new Vector2(guiPos.x * Screen.width, (1.0f - guiPos.y) * Screen.height);
	}

	public Vector2 screenToGui(Vector2 screenPos)
	{
		return new Vector2(screenPos.x / Screen.width, 1.0f - screenPos.y / Screen.height);
	}

	/// <summary>
	/// A GUI-relative size or offset in pixels (no flip).
	/// </summary>
	public Vector2 relToScreen(Vector2 relSize)
	{
		return new Vector2(relSize.x * Screen.width, relSize.y * Screen.height);
	}

	/// <summary>
	/// Pixels to world units of the orthographic GUI cameras (ORTHO_SIZE half-height).
	/// </summary>
	public Vector2 screenSizeToWorldSize(Vector2 screenSize)
	{
		float factor = SimpleGUI.ORTHO_SIZE * 2.0f / Screen.height;
		return new Vector2(screenSize.x * factor, screenSize.y * factor);
	}

	/// <summary>
	/// relPos plus the relative positions of the elements above.
	/// </summary>
	public Vector2 getInheritedPos()
	{
		SimpleGUIElement parent = getParent();
		if (parent == null)
		{
			return relPos;
		}
		return relPos + parent.getInheritedPos();
	}

	/// <summary>
	/// Screen position of the element's pivot (the centre for quads).
	/// </summary>
	public Vector2 getCurrentScreenPos()
	{
		ensureRefs();
		Vector3 p = myCam.WorldToScreenPoint(myTransform.position);
		return new Vector2(p.x, p.y);
	}

	public void setPositionGuiRelative(Vector2 guiRelPos)
	{
		relPos = guiRelPos;
		updatePosition();
	}

	/// <summary>
	/// Places the anchor point at a screen position; relPos is left as it is.
	/// </summary>
	public void setPositionScreenAbsolute(Vector2 screenPos)
	{
		ensureRefs();
		if (myCam == null)
		{
			return;
		}
		Vector3 world = myCam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, getDepth()));
		world += getAnchorToPivot();
		myTransform.position = world;
		// the elements below moved with it: their rects first, as a container's rect is made from them
		SimpleGUIElement[] moved = GetComponentsInChildren<SimpleGUIElement>(true);
		for (int i = moved.Length - 1; i >= 0; i--)
		{
			moved[i].calcScreenRect();
		}
		positionLabel();
	}

	/// <summary>
	/// Places the element from its relPos; a label is placed by its element instead.
	/// </summary>
	public virtual void updatePosition()
	{
		ensureRefs();
		if (myCam == null)
		{
			return;
		}
		SimpleGUIElement parent = getParent();
		if (parent != null && parent.textLabel == this)
		{
			parent.positionLabel();
			return;
		}
		setPositionScreenAbsolute(guiToScreen(getInheritedPos()));
	}

	protected float getDepth()
	{
		float depth = myTransform.position.z - myCam.transform.position.z;
		if (depth <= myCam.nearClipPlane)
		{
			depth = GUI_DEPTH;
		}
		return depth;
	}

	/// <summary>
	/// World offset from the anchor point to the transform's position.
	/// </summary>
	protected Vector3 getAnchorToPivot()
	{
		Vector2 size = getWorldSize();
		Vector3 toCenter = Vector3.zero;
		if (anchorPoint == AnchorPoint.UPPER_LEFT || anchorPoint == AnchorPoint.LEFT || anchorPoint == AnchorPoint.LOWER_LEFT)
		{
			toCenter.x = size.x * 0.5f;
		}
		else if (anchorPoint == AnchorPoint.UPPER_RIGHT || anchorPoint == AnchorPoint.RIGHT || anchorPoint == AnchorPoint.LOWER_RIGHT)
		{
			toCenter.x = -size.x * 0.5f;
		}
		if (anchorPoint == AnchorPoint.UPPER_LEFT || anchorPoint == AnchorPoint.UPPER_CENTER || anchorPoint == AnchorPoint.UPPER_RIGHT)
		{
			toCenter.y = -size.y * 0.5f;
		}
		else if (anchorPoint == AnchorPoint.LOWER_LEFT || anchorPoint == AnchorPoint.LOWER_CENTER || anchorPoint == AnchorPoint.LOWER_RIGHT)
		{
			toCenter.y = size.y * 0.5f;
		}
		Vector3 offCenter = getWorldOffsetCenter();
		offCenter.z = 0;
		return toCenter - offCenter;
	}

	/// <summary>
	/// Screen rect from the world bounds.
	/// </summary>
	public virtual void calcScreenRect()
	{
		ensureRefs();
		if (myCam == null)
		{
			return;
		}
		Bounds b = getWorldBounds();
		screenLL = myCam.WorldToScreenPoint(b.min);
		screenUR = myCam.WorldToScreenPoint(b.max);
		r.Set(screenLL.x, screenLL.y, screenUR.x - screenLL.x, screenUR.y - screenLL.y);
	}

	/// <summary>
	/// The renderer's bounds, or an empty box at the transform when there is none.
	/// </summary>
	public virtual Bounds getWorldBounds()
	{
		Renderer rend = GetComponent<Renderer>();
		if (rend != null)
		{
			return rend.bounds;
		}
		return new Bounds(getTransform().position, Vector3.zero);
	}

	public virtual Vector2 getWorldSize()
	{
		Bounds b = getWorldBounds();
		return new Vector2(b.size.x, b.size.y);
	}

	/// <summary>
	/// World offset from the transform's position to the centre of the bounds.
	/// </summary>
	public virtual Vector3 getWorldOffsetCenter()
	{
		return getWorldBounds().center - getTransform().position;
	}

	public virtual bool isInBounds(Vector2 pos, int fingerId)
	{
		return r.Contains(pos);
	}

	//
	// animation
	//

	/// <summary>
	/// Scales from baseScale to targetScale over animTime seconds of real time after startDelay;
	/// PingPong and Animate both end at targetScale.
	/// </summary>
	public void animateScale(TransformAnimator.TransformOp op, Vector3 baseScale, Vector3 targetScale, float startDelay, float animTime)
	{
		stopScaleAnimation();
		scaleBeforeAnim = transform.localScale;
		scaleAnimated = true;
		TransformAnimator anim = new TransformAnimator(transform, op, startDelay, animTime);
		anim.setScaleInfo(baseScale, targetScale);
		coScale = StartCoroutine(doAnimateScale(anim, baseScale, targetScale));
	}

	private IEnumerator doAnimateScale(TransformAnimator anim, Vector3 baseScale, Vector3 targetScale)
	{
		float delay = anim.startDelay;
		while (delay > 0)
		{
			yield return null;
			delay -= SimpleGUI.instance.timeDeltaReal;
		}
		transform.localScale = baseScale;
		while (anim.update(SimpleGUI.instance.timeDeltaReal))
		{
			yield return null;
		}
		transform.localScale = targetScale;
		scaleAnimated = false;
		coScale = null;
	}

	private void stopScaleAnimation()
	{
		if (coScale != null)
		{
			StopCoroutine(coScale);
			coScale = null;
		}
		if (scaleAnimated)
		{
			transform.localScale = scaleBeforeAnim;
			scaleAnimated = false;
		}
	}

	/// <summary>
	/// Stops a running scale or move animation; the scale goes back to what it was before.
	/// </summary>
	public void stopAnimation()
	{
		stopScaleAnimation();
		if (coPosition != null)
		{
			StopCoroutine(coPosition);
			coPosition = null;
		}
	}

	/// <summary>
	/// Moves from where the element is now to targetRelPos over animTime seconds of real time after
	/// delayTime; relPos is targetRelPos at the end.
	/// </summary>
	public void animateToPositionGuiRelative(Vector2 targetRelPos, float delayTime, float animTime)
	{
		if (coPosition != null)
		{
			StopCoroutine(coPosition);
		}
		coPosition = StartCoroutine(doAnimatePosition(targetRelPos, delayTime, animTime));
	}

	private IEnumerator doAnimatePosition(Vector2 targetRelPos, float delayTime, float animTime)
	{
		ensureRefs();
		float delay = delayTime;
		while (delay > 0)
		{
			yield return null;
			delay -= SimpleGUI.instance.timeDeltaReal;
		}
		Vector3 start = myCam.WorldToScreenPoint(myTransform.position - getAnchorToPivot());
		Vector2 startPos = new Vector2(start.x, start.y);
		SimpleGUIElement parent = getParent();
		Vector2 targetGui = targetRelPos;
		if (parent != null)
		{
			targetGui += parent.getInheritedPos();
		}
		Vector2 targetPos = guiToScreen(targetGui);
		float currentTime = 0;
		while (currentTime < animTime)
		{
			setPositionScreenAbsolute(Vector2.Lerp(startPos, targetPos, currentTime / animTime));
			yield return null;
			currentTime += SimpleGUI.instance.timeDeltaReal;
		}
		relPos = targetRelPos;
		updatePosition();
		coPosition = null;
	}

	//
	// input, called by SimpleGUI; true when the element used the event
	//

	public virtual bool processActivated(Vector2 pos, int fingerId)
	{
		return false;
	}

	public virtual bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		return false;
	}

	public virtual bool processDeactivated(Vector2 pos, int fingerId)
	{
		return false;
	}

	public virtual bool processReleased(Vector2 pos, int fingerId)
	{
		return false;
	}

	public virtual bool processSingleTap(Vector2 pos, int fingerId)
	{
		return false;
	}

	public virtual bool processDoubleTap(Vector2 pos, int fingerId)
	{
		return false;
	}

	public virtual bool processPressure(Vector2 pos, int fingerId)
	{
		return false;
	}

	public virtual bool processSwipe(Vector2 posStart, Vector2 posEnd)
	{
		return false;
	}

	public virtual bool processTouchButtonSpecial(InputHandler.TouchButtonSpecial btn)
	{
		return false;
	}

	public virtual void processController()
	{
	}

	public virtual void processMouseAndKey()
	{
	}
}
