/*
 * Arranges child GUI elements in a vertical list, a horizontal row or a grid, and tracks one
 * selected child and one controller-navigation child. FIXED mode leaves each child where it is.
 * init registers the container and sets up an optional background quad and pooled elements. show
 * and layout then place the children, rebuild the screen rect and scroll limits, and restore the
 * auto-selection. Pointer callbacks drag the transform inside the limits the layout methods
 * computed, and a coroutine then eases it to destPos. Controller input goes through
 * processController, which steps the selection, scrolls, or moves the nav element, tried in that
 * order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("SimpleGUI/SimpleGUIContainer")]
public class SimpleGUIContainer : SimpleGUIElement
{
    /// <summary>
    /// FIXED has no branch in layout, so children keep whatever position their own layout call gave
    /// them.
    /// </summary>
    public enum LayoutMode
    {
        VERTICAL,
        HORIZONTAL,
        GRID,
        FIXED
    }

    /// <summary>
    /// Produced by getNavDir from an axis and its discrete sign; NONE means the axis is at rest.
    /// </summary>
    public enum GuiNavDir
    {
        RIGHT,
        LEFT,
        UP,
        DOWN,
        NONE
    }

    /// <summary>
    /// Converted to world units in init; when autoResize is off, calcScreenRect also uses it as the
    /// container's screen size.
    /// </summary>
    public Vector2 relSize;
    protected Vector2 size;

    /// <summary>
    /// Columns per grid row. The column counter starts at 1 after the first cell, so a value of
    /// zero or less never matches it and every cell stays in one row.
    /// </summary>
    public int gridSize = 2;

    public InputHandler.ControllerInput controlAxis;
    /// <summary>
    /// Read only in a frame where controlAxis produced no input; its sign is flipped when
    /// invertControlAxis2 is set.
    /// </summary>
    public InputHandler.ControllerInput controlAxis2;
    public bool invertControlAxis2 = false;
    /// <summary>
    /// When set, nextSelection and prevSelection press the newly selected button right after
    /// moving.
    /// </summary>
    public bool controlAutoBtnPress = false;
    public InputHandler.ControllerInput controlBtnPress;
    /// <summary>
    /// nextSelection and prevSelection hand the selection to these containers at the ends of the
    /// list, always selecting the target's index 0.
    /// </summary>
    public SimpleGUIContainer containerPrev;
    public SimpleGUIContainer containerNext;

    public bool controlNav = false;
    public bool controlNavPress = false; // simulates a button press of the next element
    /// <summary>
    /// Written by setNavElement, and by setActiveChild when a controller is present and controlNav
    /// is on; onNavDir moves from it along the nav links.
    /// </summary>
    protected SimpleGUIElement currentNavElem;

    public bool showBackground = false;
    public Material matBackground;

    /// <summary>
    /// When set, onShow passes the container rect to every child as a clip rect.
    /// </summary>
    public bool clipContents = false;

    public LayoutMode layoutMode = LayoutMode.VERTICAL;
    public bool layoutAlignCenter = false; // centers contents relative to biggest element
    public Vector2 vRelBorder = Vector2.zero; // for adding a border around the controls
    public Vector2 vRelPadding = Vector2.zero; // for adding space between the controls
    public bool autoResize = false; // will resize to fit contents

    public bool scrollable = false;

    public bool enableSelection = false;
    public bool deselectOnSameSelection = false; // default container behavior is to select the same element, if clicked upon
    /// <summary>
    /// processReleased clears the selection when the pointer moved more than 5% of the screen
    /// height between press and release.
    /// </summary>
    public bool resetSelectionOnScroll = true;
    public ContainerListener containerListener;
    /// <summary>
    /// Makes layout and the selection-stepping methods call setActiveChild, which dims, pulses or
    /// highlights the selected mesh child.
    /// </summary>
    public bool setActiveChildAutoSelect = false;
    public int autoSelectIndex = -1; // -1 off, set to some index to enable
    /// <summary>
    /// Only takes effect while autoSelectIndex is already above -1; setSelection(int) then stores
    /// the chosen index so the next layout restores it.
    /// </summary>
    public bool updateAutoSelectIndex = false;
    /// <summary>
    /// processSelect clears the selection when a tap lands on no laid-out child.
    /// </summary>
    public bool resetSelectionOnFail = true;
    /// <summary>
    /// Tint for inactive mesh children when there is no highlight quad, and the dark end of the
    /// doPulse cycle.
    /// </summary>
    public Color colorDim = new Color(0.6f, 0.6f, 0.6f, 1f);

    public AudioClip clipSelect;
    /// <summary>
    /// While shown it is parented under the selected element; hideHilight parks it under the
    /// SimpleGUI instance.
    /// </summary>
    public SimpleQuad quadHilight;

    /// <summary>
    /// Backing field for meshPulse; doPulse keeps running while it is non-null.
    /// </summary>
    protected SimpleGUIMesh m_meshPulse;
    /// <summary>
    /// Result of the latest processControllerAxis call; processController uses it to decide whether
    /// to try the second axis.
    /// </summary>
    protected bool axisInput = false;

    /// <summary>
    /// World-space scroll target written by drags, controller scrolling and ensureSelectionVisible.
    /// Layout resets it to the current position, so a later scrollContainer run starts from where
    /// the layout left the container.
    /// </summary>
    protected Vector3 destPos;
    public bool enablePressure = false;
    /// <summary>
    /// When set, pressure input presses this button instead of selecting; with selection on, the
    /// press must land on the current selection.
    /// </summary>
    public SimpleButton btnPressureLink;


    /// <summary>
    /// Pool entries are created from this prefab under a per-container name; initGuiPool does
    /// nothing when it is null.
    /// </summary>
    public GameObject prefabPoolGuiElement;

    //used for calculating swipe displacement
    protected Vector3 targetScrollPos;
    //used for our list scolling distance calculations
    protected float timer;
    //the actual translation vector mutiplied by the speed weighting
    protected float translation;
    //the objects current offset from the origin
    protected float position;
    //the new offset based off of the swipe distance
    protected float target;
    //offset between current and new position
    protected float falloff;
    //stores the distance traveled from a swipe
    protected float input;
    //overall speed of the scrolling movement
    public float speed = 0.4f;
    //max allowed distance traveled in a frame
    public float maxAcceleration = 0.1f;
    //weights how fast objects will catch up with their targets
    public float followSpeed = 0.2f;
    //our weighted translation vector
    protected Vector3 translationVector = new Vector3(0f, 1f, 0f);
    //should keyboard scrolling accelerate
    public bool scrollWheelAcceleration = true;
    //bool used as a tag
    protected bool scrollDone = false;

    /// <summary>
    /// True while a pointer or a held controller axis drives scrolling; scrollContainer exits as
    /// soon as it turns true again.
    /// </summary>
    protected bool grabbed;

    /// <summary>
    /// Scroll input consumed and zeroed each frame by scrollContainerOld.
    /// </summary>
    protected float scrollX;
    protected float scrollY;
    /// <summary>
    /// Distance from the grab point to the transform, kept during a drag so the grabbed spot stays
    /// under the pointer.
    /// </summary>
    protected Vector3 grabPosOffset;

    protected SimpleGUIElement selection;
    /// <summary>
    /// Real-time stamp for throttling the select sound. layout refreshes it right before restoring
    /// the auto-selection, which keeps that restore silent because the 0.2 s gap has not passed.
    /// </summary>
    protected float timeLastSelectSound;
    protected Vector4 myClipRect;
    protected SimpleQuad quadBg;
    protected SimpleGUIElement elemHilighted;

    /// <summary>
    /// Press position; processReleased compares it with posReleased to tell a drag from a tap.
    /// </summary>
    protected Vector2 posActivated;
    protected Vector2 posReleased;

    /// <summary>
    /// World-space extents written by the layout methods and read by clampScrollPos,
    /// ensureSelectionVisible and the scroll coroutines.
    /// </summary>
    public float layoutSizeX;
    public float layoutSizeY;
    public float layoutStartX;
    public float layoutStartY;
    /// <summary>
    /// Vertical scroll range; clampScrollPos keeps the container's y between layoutStartY and maxY.
    /// </summary>
    public float minY;
    public float maxY;
    public float minX;
    public float maxX;
    public float layoutEndY;
    /// <summary>
    /// Added to the layout end coordinate before the size is taken.
    /// </summary>
    public float layoutSpacer;
    /// <summary>
    /// Keeps maxY from collapsing to minY when a vertical layout has at most one laid-out child.
    /// </summary>
    public bool allowUnlimitedScrolling = false;

    void Awake()
    {

    }

    /// <summary>
    /// The initialized guard keeps a second call from registering the container twice or building a
    /// second background.
    /// </summary>
    public override void init()
    {
        if (initialized)
        {
            return;
        }

        base.init();
        // Must come before createBackground, which copies size into the background quad.
        size = screenSizeToWorldSize(relToScreen(relSize));

        if (showBackground)
        {
            createBackground();
        }

        // Selection, scrolling and controller navigation all lead to the same registration with
        // true; only a container with none of them registers with false.
        if (enableSelection || scrollable)
        {
            SimpleGUI.instance.addElement(this, true);
        }
        else if (controlNav)
        {
            SimpleGUI.instance.addElement(this, true);
        }
        else
        {
            SimpleGUI.instance.addElement(this, false);
        }
        initGuiPool();

        // An AudioSource is added only when there is a select clip. playOnAwake is turned off so
        // the clip plays only through playerSelectionAudioClip.
        if (this.clipSelect != null)
        {
            if (GetComponent<AudioSource>() == null)
            {
                gameObject.AddComponent<AudioSource>();
            }
            GetComponent<AudioSource>().playOnAwake = false;
        }
    }

    /// <summary>
    /// Builds a child quad that shares the container's anchor, layer and size. It sits at relative
    /// zero, and useAutoLayout is off so the arrangement loops would not stack it.
    /// </summary>
    protected void createBackground()
    {
        GameObject goBg = new GameObject("ContainerBackground");
        quadBg = (SimpleQuad)goBg.AddComponent(typeof(SimpleQuad));
        quadBg.mat = matBackground;
        quadBg.size = size;
        quadBg.anchorPoint = anchorPoint;
        quadBg.guiLayer = guiLayer;
        quadBg.relPos = Vector2.zero;
        quadBg.useAutoLayout = false;
        goBg.transform.parent = myTransform;
        quadBg.init();
    }

    /// <summary>
    /// For example, a container object "Menu" with prefab "Row" gives the pool name "Menu_Row";
    /// each pool method looks the pool up by this name.
    /// </summary>
    protected string getGuiPoolName()
    {
        return gameObject.name + "_" + prefabPoolGuiElement.name;
    }

    /// <summary>
    /// The pool starts with one object and is set to grow on demand, so getGuiPoolElement can keep
    /// retrieving past the initial size.
    /// </summary>
    protected void initGuiPool()
    {
        if (prefabPoolGuiElement != null)
        {
            ObjectPool op = ObjectPoolMgr.instance.createObjectPool(getGuiPoolName(), prefabPoolGuiElement, 1);
            op.autoExpand = true;
            op.reset();
        }
    }

    /// <summary>
    /// Takes an object from this container's pool, initializes it, announces it to SimpleGUI and
    /// adds it as a child. Positioning is left to the arrangement pass in layout.
    /// </summary>
    public SimpleGUIElement getGuiPoolElement()
    {
        GameObject go = ObjectPoolMgr.instance.retrieveObject(getGuiPoolName());
        SimpleGUIElement elem = go.GetComponent<SimpleGUIElement>();
        elem.init();
        SimpleGUI.instance.notifyGuiObject(go);
        addChildElement(elem);
        return elem;
    }

    public void resetGuiPool()
    {
        resetGuiPool(true);
    }

    /// <summary>
    /// Returns every pool entry and removes each from listChildren. Passing doLayout false lets a
    /// caller refill the pool before a single layout.
    /// </summary>
    public void resetGuiPool(bool doLayout)
    {
        ObjectPool op = ObjectPoolMgr.instance.getObjectPool(getGuiPoolName());
        foreach (ObjectPoolEntry entry in op.list)
        {
            SimpleGUIElement elem = entry.obj.GetComponent<SimpleGUIElement>();
            ObjectPoolMgr.instance.returnObject(entry.obj);
            listChildren.Remove(elem);
        }
        if (doLayout)
        {
            layout();
        }
    }

    public List<ObjectPoolEntry> getGuiObjectPool()
    {
        ObjectPool op = ObjectPoolMgr.instance.getObjectPool(getGuiPoolName());
        return op.list;
    }

    /// <summary>
    /// Order matters here. Children are shown first, then onShow sets clip rects from the current
    /// rect, layout arranges the children, and only then do the show effect and the post-show
    /// listener run on the final positions.
    /// </summary>
    public override void show(bool immediate)
    {
        isEnabled = true;

        if (containerListener != null)
        {
            containerListener.preShowContents(this);
        }

        foreach (SimpleGUIElement elem in listChildren)
        {
            elem.show(immediate);
        }

        if (textLabel != null)
        {
            textLabel.show(immediate);
        }

        onShow();
        layout();
        calcScreenRect();

        if (effectShow != null)
        {
            effectShow.execute(this);
        }

        if (containerListener != null)
        {
            containerListener.postShowContents(this);
        }

        // set up the default selection
        if (quadHilight != null)
        {
            quadHilight.tag = gameObject.tag; // tag clones our tag

            if (getSelection() != null)
            {
                quadHilight.setPositionScreenAbsolute(new Vector2(getSelection().r.getLowerLeft().x, getSelection().r.getUpperLeft().y));
                quadHilight.transform.localPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// The rect is recomputed first because the clip rect is packed from it as left, bottom, right,
    /// top.
    /// </summary>
    public override void onShow()
    {
        if (clipContents)
        {
            calcScreenRect();
            myClipRect = new Vector4(r.left, r.bottom, r.right, r.top);
            foreach (SimpleGUIElement elem in listChildren)
            {
                elem.setClipRect(myClipRect);
            }
        }
    }

    /// <summary>
    /// isEnabled is cleared before any early return, so a container hiding through an effect
    /// already counts as disabled.
    /// </summary>
    public override void hide(bool immediate)
    {
        isEnabled = false;

        if (containerListener != null)
        {
            containerListener.preHideContents(this);
        }

        // With a hide effect and a non-immediate hide, the effect runs and the method returns
        // without touching children, the label or onHide.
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

    public override void onHide()
    {
    }

    public void animateToPositionGuiRelative2(Vector2 relPos, float delayTime, float animTime)
    {
        StartCoroutine(AnimatePositionContainerGui(relPos, delayTime, animTime));
    }

    /// <summary>
    /// First waits delayTime seconds of SimpleGUI real time. It then lerps relPos from its current
    /// value, not from the start value, with t = elapsed / animTime, so each frame covers a growing
    /// share of the remaining gap. For example, with animTime 1 and 0.5 s elapsed, half the
    /// remaining distance is covered that frame. layout runs every frame, and once more at the end.
    /// </summary>
    public IEnumerator AnimatePositionContainerGui(Vector2 targetRelPos, float delayTime, float animTime)
    {
        bool done = false;
        float currentTime = delayTime;
        while (!done)
        {
            if (currentTime <= 0f)
            {
                done = true;
            }
            else
            {
                yield return null;
            }
            currentTime -= SimpleGUI.instance.timeDeltaReal;
        }

        done = false;
        currentTime = 0;

        float t = 0;

        while (!done)
        {
            t = currentTime / animTime;

            if (t >= 1)
            {
                t = 1;
                done = true;
            }

            relPos = Vector2.Lerp(relPos, targetRelPos, t);

            currentTime += SimpleGUI.instance.timeDeltaReal;
            layout();
            yield return null;
        }
        layout();
    }

    /// <summary>
    /// Ordering by SimpleGUIElement.Compare fixes the stacking order and the indices that every
    /// selection method counts with.
    /// </summary>
    public void sortElements()
    {
        Util.InsertionSort(listChildren, SimpleGUIElement.Compare);
    }

    public List<SimpleGUIElement> getChildren()
    {
        return listChildren;
    }

    /// <summary>
    /// Each child's own layout runs before the arrangement pass, so the arrangement reads
    /// up-to-date rects when it measures sizes and stacks elements.
    /// </summary>
    public override void layout()
    {
        updatePosition();
        sortElements();
        foreach (SimpleGUIElement elem in listChildren)
        {
            elem.layout();
        }
        calcScreenRect();

        if (layoutMode == LayoutMode.VERTICAL)
        {
            layoutVertical();
        }
        else if (layoutMode == LayoutMode.HORIZONTAL)
        {
            layoutHorizontal();
        }
        else if (layoutMode == LayoutMode.GRID)
        {
            layoutGrid();
        }
        else if (layoutMode == LayoutMode.FIXED)
        {
        }

        // The rect is recomputed because the arrangement moved the children; with autoResize the
        // background is resized to match it.
        if (showBackground)
        {
            calcScreenRect();
            if (autoResize)
            {
                Vector2 bgSize = screenSizeToWorldSize(r.getSize());
                quadBg.setSize(bgSize);
            }
            quadBg.updatePosition();
        }

        // Three cases. A valid autoSelectIndex is reselected. With -1 the current selection is
        // kept and only the active child is refreshed. An index past the last laid-out child
        // clears the selection; for example, autoSelectIndex 3 with two laid-out children calls
        // setSelection(-1).
        if (enableSelection || autoSelectIndex > -1)
        {
            timeLastSelectSound = Time.realtimeSinceStartup;
            if (hasSelectionIndex(autoSelectIndex))
            {
                setSelection(autoSelectIndex);

                if (setActiveChildAutoSelect)
                {
                    setActiveChild(getSelection(), false);
                }
            }
            else if (autoSelectIndex == -1)
            {
                if (setActiveChildAutoSelect)
                {
                    setActiveChild(getSelection(), false);
                }
            }
            else
            {
                setSelection(-1);
            }
        }

        destPos = myTransform.position;
    }

    /// <summary>
    /// With no children the rect becomes zero, even when relSize is set. With autoResize it is the
    /// union of all child rects, including children that skip auto layout, grown by the border.
    /// Otherwise it is built from relPos as the top-left corner and relSize, so the bottom is pos.y
    /// minus the height.
    /// </summary>
    public override void calcScreenRect()
    {
        if (listChildren.Count < 1)
        {
            r.Set(0, 0, 0, 0);
            return;
        }

        if (autoResize)
        {
            int i = 0;
            foreach (SimpleGUIElement elem in listChildren)
            {
                RectLL childRect = elem.r;
                if (i == 0)
                {
                    r.Set(childRect.left, childRect.bottom, childRect.getWidth(), childRect.getHeight());
                }
                else
                {
                    r.merge(childRect);
                }
                i++;
            }

            Vector2 vBorder = getBorderScreenOffset();
            // getBorderScreenOffset flips the sign of the y border, so the -2 factor turns it back
            // into growth of twice the border on that axis, as on x.
            r.expand(vBorder.x * 2f, vBorder.y * -2f);
        }
        else
        {
            Vector2 pos = guiToScreen(relPos);
            Vector2 dims = relToScreen(relSize);
            r.Set(
                pos.x,
                pos.y - dims.y,
                dims.x,
                dims.y
            );
        }
    }

    /// <summary>
    /// y is negated so that adding this offset to a top-left start point moves it right and down
    /// into the container.
    /// </summary>
    public Vector2 getBorderScreenOffset()
    {
        return relToScreen(new Vector2(vRelBorder.x, -vRelBorder.y));
    }

    public Vector2 getBorderRelOffset()
    {
        return new Vector2(vRelBorder.x, -vRelBorder.y);
    }

    /// <summary>
    /// Width and height maxima are taken independently over laid-out children, so they may come
    /// from different elements. For example, children of 100x20 and 60x40 give 100x40; with no
    /// laid-out children the result is zero.
    /// </summary>
    protected virtual Vector2 getMaxDims()
    {
        Vector2 maxDims = Vector2.zero;
        foreach (SimpleGUIElement elem in listChildren)
        {
            if (!elem.useAutoLayout) continue;
            if (elem.r.getWidth() > maxDims.x)
            {
                maxDims.x = elem.r.getWidth();
            }
            if (elem.r.getHeight() > maxDims.y)
            {
                maxDims.y = elem.r.getHeight();
            }
        }
        return maxDims;
    }

    /// <summary>
    /// Stacks laid-out children top to bottom from the inherited position plus the border. Each
    /// child's top-left goes at the cursor, and the cursor then drops to that child's bottom plus
    /// the padding. Children are linked into a navUp/navDown ring. The lowest world bottom edge is
    /// tracked to get the scroll range.
    /// </summary>
    protected virtual void layoutVertical()
    {
        Vector2 direction = guiToScreen(getInheritedPos());

        direction += getBorderScreenOffset();

        layoutStartY = myTransform.position.y;
        layoutEndY = layoutStartY;

        Vector2 spacing = relToScreen(new Vector2(0f, -vRelPadding.y));
        Vector2 maxDims = getMaxDims();

        SimpleGUIElement first = null;
        SimpleGUIElement prev = null;

        int elemIndex = 0;

        foreach (SimpleGUIElement elem in listChildren)
        {
            // Children outside auto layout keep their own positioning and are not counted, linked
            // or measured.
            if (!elem.useAutoLayout)
            {
                elem.updatePosition();
                continue;
            }
            elemIndex++;
            Vector2 posAdjust = direction;
            if (layoutAlignCenter)
            {
                // Shifts a narrower element right by half the width difference; for example,
                // maxDims.x 100 and width 60 give +20.
                posAdjust.x += maxDims.x * 0.5f - elem.r.getWidth() * 0.5f;
            }

            elem.setPositionScreenAbsolute(posAdjust);
            elem.positionLabel();

            // The cursor follows the bottom of the element just placed, so elements of different
            // heights stack without gaps.
            direction.y = elem.r.getLowerLeft().y;
            direction += spacing;

            if (first == null)
            {
                first = elem;
            }

            elem.navUp = prev;
            if (prev != null)
            {
                prev.navDown = elem;
            }
            prev = elem;

            // World-space bottom edge of this element, used to find how far the content extends
            // below the start.
            float elemMinY = prev.getTransform().position.y - prev.getWorldSize().y;
            if (elemMinY < layoutEndY)
            {
                layoutEndY = elemMinY;
            }

        }
        layoutStartY = myTransform.position.y;
        if (first != null)
        {
        }

        // Closes the ring so navigating up from the first element reaches the last, and down from
        // the last reaches the first.
        if (first != null)
        {
            first.navUp = prev;
        }
        if (prev != null)
        {
            prev.navDown = first;
        }

        if (prev == null)
        {
            layoutEndY = layoutStartY;
        }
        else
        {
        }
        // For example, start 5, lowest bottom -3 and spacer 0.5 give an end of -2.5 and a size of
        // 7.5.
        layoutEndY += layoutSpacer;
        layoutSizeY = layoutStartY - layoutEndY;

        // position and target are the offsets scrollContainerOld moves between; a new layout
        // starts them from zero.
        target = 0; //reset our target
        position = 0; //reset our position

        // move the scroll beyond all of the elements
        minY = layoutStartY;
        maxY = layoutStartY + layoutSizeY;
        if (elemIndex > 1)
        {
            // Two average element heights are taken off the range. For example, start 5, size 8
            // and four laid-out children give maxY = 5 + 8 - 2 * 2 = 9. With one or no laid-out
            // child the range collapses to nothing unless allowUnlimitedScrolling is set.
            maxY -= 2f * (layoutSizeY / (float)elemIndex);
        }
        else if (!allowUnlimitedScrolling)
        {
            maxY = minY;
        }
    }

    /// <summary>
    /// Places laid-out children left to right. Each one starts at the previous child's right edge
    /// plus padding, and children are linked into a navLeft/navRight ring. The width runs from the
    /// first child's x to the rightmost world bound, plus the spacer.
    /// </summary>
    protected virtual void layoutHorizontal()
    {
        Vector2 direction = guiToScreen(getInheritedPos());
        direction += getBorderScreenOffset();
        layoutStartX = myTransform.position.x;
        float layoutEndX = layoutStartX;

        Vector2 spacing = relToScreen(new Vector2(vRelPadding.x, 0f));
        Vector2 maxDims = getMaxDims();

        SimpleGUIElement first = null;
        SimpleGUIElement prev = null;

        foreach (SimpleGUIElement elem in listChildren)
        {
            if (!elem.useAutoLayout)
            {
                elem.updatePosition();
                continue;
            }

            Vector2 posAdjust = direction;
            if (layoutAlignCenter)
            {
                // Screen y grows upward, so subtracting moves a shorter element down to the
                // middle; for example, max height 40 and height 20 lower it by 10.
                posAdjust.y -= maxDims.y * 0.5f - elem.r.getHeight() * 0.5f;
            }

            elem.setPositionScreenAbsolute(posAdjust);
            elem.positionLabel();

            direction.x = elem.r.getLowerRight().x;
            direction += spacing;

            if (first == null)
            {
                first = elem;
            }

            elem.navLeft = prev;
            if (prev != null)
            {
                prev.navRight = elem;
            }
            prev = elem;

            float elemMaxX = prev.getWorldBounds().max.x;
            if (elemMaxX > layoutEndX)
            {
                layoutEndX = elemMaxX;
            }
        }
        if (first != null)
        {
            first.navLeft = prev;
        }
        if (prev != null)
        {
            prev.navRight = first;
        }

        layoutStartX = myTransform.position.x;
        if (first != null)
        {
            // The measured width starts at the first placed child rather than at the container, so
            // the border offset is not counted in layoutSizeX.
            layoutStartX = first.getTransform().position.x;
        }

        if (prev == null)
        {
            layoutEndX = layoutStartX;
        }
        else
        {
        }
        layoutEndX += layoutSpacer;

        layoutSizeX = layoutEndX - layoutStartX;
        if (layoutSizeX < 0f)
        {
            layoutSizeX = 0f;
        }

        target = 0; //reset our target
        position = 0; //reset our position

        // move the scroll beyond all of the elements
        minX = -layoutSizeX;
        maxX = minX + layoutSizeX;
    }

    /// <summary>
    /// Places laid-out children in uniform cells the size of getMaxDims plus padding, filling
    /// gridSize columns before wrapping to the next row. No nav links are set, because grid
    /// navigation is worked out from list order by getGridElementPos.
    /// </summary>
    protected virtual void layoutGrid()
    {
        Vector2 direction = guiToScreen(getInheritedPos());
        direction += getBorderScreenOffset();
        layoutStartX = myTransform.position.x;
        layoutStartY = myTransform.position.y;
        layoutEndY = layoutStartY;

        float spaceX = relToScreen(new Vector2(vRelPadding.x, 0f)).x;
        float spaceY = relToScreen(new Vector2(0f, -vRelPadding.y)).y;

        Vector2 maxDims = getMaxDims();

        float originalPosX = direction.x;

        int row = 0;
        int col = 0;
        foreach (SimpleGUIElement elem in listChildren)
        {
            if (!elem.useAutoLayout)
            {
                elem.updatePosition();
                continue;
            }
            elem.setPositionScreenAbsolute(direction);
            float elemMinY = elem.getTransform().position.y - elem.getWorldSize().y;
            if (elemMinY < layoutEndY)
            {
                layoutEndY = elemMinY;
            }
            direction.x += maxDims.x;
            direction.x += spaceX;
            col++;

            if (col == gridSize)
            {
                col = 0;
                // spaceY is already negative because it is built from -vRelPadding.y. With
                // maxDims.y 40 and spaceY -5, the cursor drops by 45 for the next row.
                direction.y -= maxDims.y;
                direction.y += spaceY;
                direction.x = originalPosX;
                row++;
            }
        }

        target = 0; //reset our target
        position = 0; //reset our position

        minY = layoutStartY;
        // layoutSizeY spans from the layout start to the lowest bottom edge of any laid-out child.
        layoutSizeY = layoutStartY - layoutEndY;
        // Unlike layoutVertical, no element heights are taken off, so the container can scroll the
        // whole content height.
        maxY = layoutStartY + layoutSizeY;

    }

    /// <summary>
    /// x is the column and y the row. Each candidate's cell is recomputed by a fresh scan, and
    /// coordinates off the grid return null. For example, with gridSize 2, x = 2 or x = -1 never
    /// matches, and setGridSelection then leaves the selection alone.
    /// </summary>
    protected SimpleGUIElement getGridElement(int x, int y)
    {
        int row = 0;
        int col = 0;
        foreach (SimpleGUIElement elem in listChildren)
        {
            if (!elem.useAutoLayout)
            {
                continue;
            }
            if (getGridElementPos(elem, out row, out col) && (row == x && col == y))
            {
                return elem;
            }
        }
        return null;
    }

    /// <summary>
    /// The cell comes only from the element's order among laid-out children: x = i % gridSize, y =
    /// i / gridSize. For example, with gridSize 3 the fifth laid-out child (i = 4) is x 1, y 1. A
    /// null or missing element gives false with both set to -1.
    /// </summary>
    protected bool getGridElementPos(SimpleGUIElement elemToFind, out int x, out int y)
    {
        x = -1;
        y = -1;

        if (elemToFind == null)
        {
            return false;
        }

        int row = 0;
        int col = 0;
        foreach (SimpleGUIElement elem in listChildren)
        {
            if (!elem.useAutoLayout)
            {
                continue;
            }
            if (elemToFind == elem)
            {
                x = col;
                y = row;
                return true;
            }

            col++;
            if (col == gridSize)
            {
                col = 0;
                row++;
            }
        }
        return false;
    }

    /// <summary>
    /// The whole container rect counts as a hit; fingerId is not used.
    /// </summary>
    public override bool isInBounds(Vector2 pos, int fingerId)
    {
        if (r.Contains(pos))
        {
            return true;
        }
        return false;
    }

    public override bool isContainer()
    {
        return true;
    }

    /// <summary>
    /// Destroy removes each child's GameObject at the end of the frame. The list is cleared right
    /// away, and setSelection(-1) then drops the selection, notifies any listener and hides the
    /// highlight.
    /// </summary>
    public void destroyContents()
    {
        foreach (SimpleGUIElement child in listChildren)
        {
            Destroy(child.gameObject);
        }
        listChildren.Clear();
        setSelection(-1);
    }

    /// <summary>
    /// Children are moved under tNewParent rather than destroyed. The selection is dropped first,
    /// so setSelection(-1) only has the listener, effects and highlight left to handle.
    /// </summary>
    public void clearChildren(bool hideChildren, Transform tNewParent)
    {
        selection = null;
        foreach (SimpleGUIElement child in listChildren)
        {
            child.clearParent(tNewParent);
            if (hideChildren)
            {
                child.hide(true);
            }
        }
        listChildren.Clear();
        setSelection(-1);
    }

    /// <summary>
    /// Does nothing when selection is disabled, so a handoff to another container leaves this one's
    /// selection in place in that case.
    /// </summary>
    public void clearSelection()
    {
        if (enableSelection)
        {
            setSelection(-1);
        }
    }

    /// <summary>
    /// Plays at most once per 0.2 s of real time, restarting the source if it is already playing.
    /// </summary>
    protected void playerSelectionAudioClip()
    {
        if (clipSelect != null && Time.realtimeSinceStartup - timeLastSelectSound > 0.2f)
        {
            timeLastSelectSound = Time.realtimeSinceStartup;

            if (GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Stop();
            }
            GetComponent<AudioSource>().clip = clipSelect;
            GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// The index counts laid-out children only. For example, with children A (auto), B (not auto)
    /// and C (auto), index 1 selects C. The highlight is shown or hidden before the search. A match
    /// goes through setSelection(element). No match, including -1, clears the selection; the
    /// listener, the internal hook and the effects run only when a listener is set.
    /// </summary>
    public virtual void setSelection(int index)
    {
        if (quadHilight != null)
        {
            if (index < 0)
            {
                hideHilight();
            }
            else
            {
                quadHilight.show(true);
            }
        }

        int i = 0;
        foreach (SimpleGUIElement elem in listChildren)
        {
            if (!elem.useAutoLayout)
            {
                continue;
            }
            if (i == index)
            {
                setSelection(elem);
                if (autoSelectIndex > -1 && updateAutoSelectIndex)
                {
                    autoSelectIndex = i;
                }
                return;
            }
            i++;
        }

        selection = null;
        if (containerListener != null)
        {
            onSelectionChangedInternal();
            containerListener.selectionChanged(this);
            runSelectionEffects();
        }
        hideHilight();
    }

    /// <summary>
    /// Any non-null element is accepted without checking that it is a child. Null clears the
    /// selection and hides the highlight, without notifying the listener or running effects.
    /// Otherwise the element's rect is refreshed, the highlight is moved under it at its top-left
    /// corner with unit scale, and the listener, the effects and the throttled sound follow.
    /// </summary>
    public void setSelection(SimpleGUIElement elem)
    {
        if (elem == null)
        {
            selection = null;
            if (quadHilight != null)
            {
                hideHilight();
            }
            return;
        }

        selection = elem;
        print("selection hilight: " + elem.gameObject.name);

        elem.calcScreenRect();
        if (quadHilight != null)
        {
            Vector2 direction = guiToScreen(getInheritedPos());
            direction += getBorderScreenOffset();
            quadHilight.transform.parent = elem.transform;
            quadHilight.setPositionScreenAbsolute(new Vector2(elem.r.getLowerLeft().x, elem.r.getUpperLeft().y));
            quadHilight.transform.localScale = Vector3.one;
            quadHilight.show(true);
            elemHilighted = elem;
        }

        if (containerListener != null)
        {
            containerListener.selectionChanged(this);
        }
        runSelectionEffects();
        playerSelectionAudioClip();
    }

    /// <summary>
    /// Once hidden, the highlight is no longer a descendant of the element it marked.
    /// </summary>
    public void hideHilight()
    {
        if (quadHilight != null)
        {
            quadHilight.hide(true);
            quadHilight.transform.parent = SimpleGUI.instance.transform; //to prevent culling
            elemHilighted = null;
        }
    }

    /// <summary>
    /// Runs the activated effect on the selection and the deactivated effect on every other
    /// laid-out child; it returns at once when neither effect is set.
    /// </summary>
    protected void runSelectionEffects()
    {
        if (effectActivated == null && effectDeactivated == null)
        {
            return;
        }

        SimpleGUIElement activeElem = getSelection();

        foreach (SimpleGUIElement elem in listChildren)
        {
            if (!elem.useAutoLayout)
            {
                continue;
            }
            if (elem == activeElem)
            {
                if (effectActivated != null)
                {
                    effectActivated.execute(elem);
                }
            }
            else
            {
                if (effectDeactivated != null)
                {
                    effectDeactivated.execute(elem);
                }
            }
        }
    }

    /// <summary>
    /// Only SimpleGUIMesh children can become active, but i counts every laid-out child, so
    /// indexToSelect matches the indices used by setSelection(int). With a highlight quad, the quad
    /// is centred on the active mesh. Without one, the active mesh turns white and pulses while the
    /// other meshes are dimmed. The callers here pass false for triggerSelection because they have
    /// already set the selection.
    /// </summary>
    public void setActiveChild(SimpleGUIElement elemActive, bool triggerSelection)
    {
        int i = 0;
        int indexToSelect = -1;
        foreach (SimpleGUIElement elem in listChildren)
        {
            if (!elem.useAutoLayout)
            {
                continue;
            }
            if (elem is SimpleGUIMesh)
            {
                SimpleGUIMesh mesh = (SimpleGUIMesh)elem;
                if (elem == elemActive)
                {
                    indexToSelect = i;
                    if (quadHilight != null)
                    {
                        quadHilight.setPositionScreenAbsolute(mesh.r.getCenter());
                        quadHilight.show(false);
                        elemHilighted = elem;
                    }
                    else
                    {
                        meshPulse = mesh;
                        mesh.setColor(Color.white);
                        if (mesh.getTextElement() != null)
                        {
                            mesh.getTextElement().setTextColor(Color.white);
                        }
                        mesh.updateMesh();
                    }
                    if (InputHandler.hasController && controlNav)
                    {
                        currentNavElem = elem;
                    }
                }
                else if (quadHilight == null)
                {
                    mesh.setColor(colorDim);
                    if (mesh.getTextElement() != null)
                    {
                        mesh.getTextElement().setTextColor(colorDim);
                    }
                    mesh.updateMesh();
                }
            }

            i++;
        }

        // If no mesh matched, the highlight is hidden even though the selection itself is left
        // unchanged.
        if (indexToSelect > -1)
        {
            if (triggerSelection)
            {
                setSelection(indexToSelect);
            }
        }
        else
        {
            hideHilight();
        }
    }

    /// <summary>
    /// The setter sets the old mesh back to white before switching. It restarts doPulse by name,
    /// because StopCoroutine with a string only stops coroutines started with the string overload.
    /// Setting null stops the pulse.
    /// </summary>
    protected SimpleGUIMesh meshPulse
    {
        get
        {
            return m_meshPulse;
        }
        set
        {
            if (m_meshPulse != null)
            {
                m_meshPulse.setColor(Color.white);
            }
            m_meshPulse = value;
            if (m_meshPulse == null)
            {
                StopCoroutine("doPulse");
            }
            else
            {
                m_meshPulse.setColor(Color.white);
                StopCoroutine("doPulse");
                StartCoroutine("doPulse");
            }
        }
    }

    /// <summary>
    /// Loops while a pulse mesh is set and pauses while that mesh is disabled. Each segment lerps
    /// the colour over one second of real time. The first segment goes from the starting colour
    /// (white, because the setter sets it) to white, so the first second is flat; after that the
    /// colour alternates between a fade to colorDim and a fade back to white. Text alpha follows
    /// the mesh alpha. colorDim is read once, so later changes do not affect a running pulse.
    /// </summary>
    protected IEnumerator doPulse()
    {
        float lerpTimeMax = 1f;
        float t = 0;
        float currentTime = 0;
        int lerpCount = 0;
        Color targetColor = Color.white;
        Color startColor = Color.white;
        Color colorPulseLight = Color.white;
        Color colorPulseDark = colorDim;
        if (m_meshPulse != null)
        {
            startColor = m_meshPulse.color;
        }
        while (m_meshPulse != null)
        {
            if (m_meshPulse.isEnabled)
            {
                t = currentTime / lerpTimeMax;
                if (t >= 1)
                {
                    t = 1;
                }

                m_meshPulse.setColor(Color.Lerp(startColor, targetColor, t));
                m_meshPulse.updateMesh();
                if (m_meshPulse.hasText())
                {
                    m_meshPulse.getTextElement().setTextAlpha(m_meshPulse.color.a);
                }
                currentTime += SimpleGUI.instance.timeDeltaReal;

                if (t == 1)
                {
                    lerpCount++;
                    currentTime = 0;
                    if (lerpCount % 2 == 0)
                    {
                        targetColor = colorPulseLight;
                        startColor = colorPulseDark;
                    }
                    else
                    {
                        targetColor = colorPulseDark;
                        startColor = colorPulseLight;
                    }
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Checks the index against laid-out children only; negative indices are always false.
    /// </summary>
    public bool hasSelectionIndex(int index)
    {
        if (index < 0)
        {
            return false;
        }
        int i = 0;
        foreach (SimpleGUIElement elem in listChildren)
        {
            if (!elem.useAutoLayout)
            {
                continue;
            }
            if (i == index)
            {
                return true;
            }
            i++;
        }
        return false;
    }

    /// <summary>
    /// Hook for subclasses; in this class it is called only when setSelection(int) finds no match
    /// and a listener is set.
    /// </summary>
    protected virtual void onSelectionChangedInternal()
    {
    }

    /// <summary>
    /// Upper bound for the index used by nextSelection; children outside auto layout are not
    /// counted.
    /// </summary>
    public int getSelectionCount()
    {
        int i = 0;
        foreach (SimpleGUIElement elem in listChildren)
        {
            if (!elem.useAutoLayout)
            {
                continue;
            }
            i++;
        }
        return i;
    }

    /// <summary>
    /// Returns -1 both when nothing is selected and when the selection is not a laid-out child.
    /// </summary>
    public int getSelectionIndex()
    {
        int i = 0;
        foreach (SimpleGUIElement elem in listChildren)
        {
            if (!elem.useAutoLayout)
            {
                continue;
            }
            if (elem == selection)
            {
                return i;
            }
            i++;
        }
        return -1;
    }

    public SimpleGUIElement getSelection()
    {
        return selection;
    }

    public void setContainerListener(ContainerListener listener)
    {
        containerListener = listener;
    }

    /// <summary>
    /// Horizontal layouts limit x to between layoutStartX - layoutSizeX and layoutStartX. Vertical
    /// and grid layouts limit y to between layoutStartY and maxY; for example, start 5 and maxY 9
    /// turn a requested y of 12 into 9. FIXED positions pass through unchanged.
    /// </summary>
    protected Vector3 clampScrollPos(Vector3 v)
    {
        if (layoutMode == LayoutMode.HORIZONTAL)
        {
            Vector3 vClamped = v;
            vClamped.x = Mathf.Clamp(v.x, layoutStartX - layoutSizeX, layoutStartX);
            return vClamped;
        }
        else if (layoutMode == LayoutMode.VERTICAL || layoutMode == LayoutMode.GRID)
        {
            Vector3 vClamped = v;
            vClamped.y = Mathf.Clamp(v.y, layoutStartY, maxY);
            return vClamped;
        }
        return v;
    }

    /// <summary>
    /// Converts a screen point to world space at the near clip plane and puts it on the container's
    /// z. The coordinate across the scroll axis is pinned to the current position, so drags only
    /// move along the scroll axis.
    /// </summary>
    protected Vector3 getWorldPointAnchor(Vector2 posScreen)
    {
        Vector3 vWorldPoint = myCam.ScreenToWorldPoint(new Vector3(posScreen.x, posScreen.y, myCam.nearClipPlane));
        vWorldPoint.z = myTransform.position.z;
        if (layoutMode == LayoutMode.VERTICAL || layoutMode == LayoutMode.GRID)
        {
            vWorldPoint.x = myTransform.position.x;
        }
        else
        {
            vWorldPoint.y = myTransform.position.y;
        }
        return vWorldPoint;
    }

    /// <summary>
    /// The selection path reads the plain button-down state, and the nav path uses the consuming
    /// variant.
    /// </summary>
    public override void processController()
    {
        if (controlAxis != InputHandler.ControllerInput.None)
        {
            bool bProcessedAxis = processControllerAxis(controlAxis, false);

            if (controlAxis2 != InputHandler.ControllerInput.None && !bProcessedAxis)
            {
                processControllerAxis(controlAxis2, invertControlAxis2);
            }
        }

        if (controlBtnPress != InputHandler.ControllerInput.None)
        {
            if (enableSelection)
            {
                if (InputHandler.instance.mapControllerInput[controlBtnPress].getButtonDown())
                {
                    simulatePressSelection();
                }
            }
            else if (controlNav)
            {
                if (InputHandler.instance.mapControllerInput[controlBtnPress].getButtonDownConsume())
                {
                    simulatePressNav();
                }
            }
        }
    }

    /// <summary>
    /// Tried in order: selection stepping, then scrolling, then nav. Only the first enabled mode
    /// runs. Selection and nav read the axis with getAxisDiscreteWithInterval, while scrolling
    /// reads getAxisDiscrete every frame.
    /// </summary>
    public virtual bool processControllerAxis(InputHandler.ControllerInput axis, bool invertAxis)
    {
        axisInput = false;
        if (enableSelection)
        {
            int axisDir = InputHandler.instance.mapControllerInput[axis].getAxisDiscreteWithInterval();
            if (invertAxis)
            {
                axisDir *= -1;
            }

            if (layoutMode == LayoutMode.GRID)
            {
                GuiNavDir navDir = getNavDir(axis, axisDir);
                if (navDir != GuiNavDir.NONE)
                {
                    axisInput = true;
                    int x = 0;
                    int y = 0;

                    // Stepping needs a current selection. Without one nothing moves, yet the input
                    // still counts as handled. Up lowers the row index and right raises the
                    // column.
                    if (getGridElementPos(getSelection(), out x, out y))
                    {
                        if (navDir == GuiNavDir.RIGHT)
                        {
                            setGridSelection(x + 1, y);
                        }
                        else if (navDir == GuiNavDir.LEFT)
                        {
                            setGridSelection(x - 1, y);
                        }
                        else if (navDir == GuiNavDir.DOWN)
                        {
                            setGridSelection(x, y + 1);
                        }
                        else if (navDir == GuiNavDir.UP)
                        {
                            setGridSelection(x, y - 1);
                        }
                    }
                }
                return axisInput;
            }
            else
            {
                // In these modes the axis itself is ignored and only its sign counts. In VERTICAL,
                // +1 means up and selects the earlier element; in other modes +1 selects the next
                // one.
                if (axisDir == 1)
                {
                    axisInput = true;
                    if (layoutMode == LayoutMode.VERTICAL)
                    {
                        prevSelection();
                    }
                    else
                    {
                        nextSelection();
                    }
                }
                else if (axisDir == -1)
                {
                    axisInput = true;
                    if (layoutMode == LayoutMode.VERTICAL)
                    {
                        nextSelection();
                    }
                    else
                    {
                        prevSelection();
                    }
                }
                else
                {
                    axisInput = false;
                }
                return axisInput;
            }
        }
        else if (scrollable)
        {
            int axisDir = InputHandler.instance.mapControllerInput[axis].getAxisDiscrete();
            if (invertAxis)
            {
                axisDir *= -1;
            }

            if (axisDir != 0)
            {
                axisInput = true;
                // The first frame with input only marks the container grabbed. Later frames aim 5
                // * sensitivity pixels per unit of axisDir from the rect centre and lerp toward
                // the clamped target. For example, sensitivity 1 and axisDir 1 aim 5 pixels up or
                // right.
                if (!grabbed)
                {
                    grabbed = true;
                }
                else
                {
                    Vector2 scrollPos = r.getCenter();

                    grabPosOffset = getWorldPointAnchor(scrollPos) - myTransform.position;

                    Vector2 scrollSpeed = scrollPos + axisDir * Vector2.one * 5f * SwipeLook.instance.sensitivity;
                    destPos = getWorldPointAnchor(scrollSpeed) - grabPosOffset;
                    destPos = clampScrollPos(destPos);
                    myTransform.position = Vector3.Lerp(myTransform.position, destPos, SimpleGUI.instance.timeDeltaReal * 7f);
                }
            }
            else
            {
                // When the axis is at rest, the grab is released and scrollContainer eases the
                // rest of the way to destPos.
                grabbed = false;
                StartCoroutine(scrollContainer());
            }
        }
        else if (controlNav)
        {
            int axisDir = InputHandler.instance.mapControllerInput[axis].getAxisDiscreteWithInterval();
            if (invertAxis)
            {
                axisDir *= -1;
            }
            GuiNavDir navDir = getNavDir(axis, axisDir);
            if (navDir != GuiNavDir.NONE)
            {
                axisInput = true;
                onNavDir(navDir);
            }
        }

        return axisInput;
    }

    /// <summary>
    /// DpadY, LStickY and RStickY count as vertical. +1 gives UP on a vertical axis and RIGHT
    /// otherwise. -1 on a vertical axis gives DOWN, and any other non-zero value gives LEFT. Zero
    /// gives NONE.
    /// </summary>
    protected GuiNavDir getNavDir(InputHandler.ControllerInput axis, int axisDir)
    {
        bool isVertical = false;
        if (axis == InputHandler.ControllerInput.DpadY)
        {
            isVertical = true;
        }
        else if (axis == InputHandler.ControllerInput.LStickY)
        {
            isVertical = true;
        }
        else if (axis == InputHandler.ControllerInput.RStickY)
        {
            isVertical = true;
        }

        if (axisDir == 1)
        {
            if (isVertical)
            {
                return GuiNavDir.UP;
            }
            else
            {
                return GuiNavDir.RIGHT;
            }
        }
        else if (axisDir != 0)
        {
            if (isVertical && axisDir == -1)
            {
                return GuiNavDir.DOWN;
            }
            else
            {
                return GuiNavDir.LEFT;
            }
        }

        return GuiNavDir.NONE;
    }

    /// <summary>
    /// The first nav input after no nav element only picks the default element, without moving.
    /// After that, a direction follows the links set by layoutVertical and layoutHorizontal, and a
    /// missing link leaves the nav element unchanged.
    /// </summary>
    public virtual void onNavDir(GuiNavDir navDir)
    {
        Debug.Log("Nav: " + navDir.ToString());
        if (currentNavElem == null)
        {
            SimpleGUIElement elem = getDefaultNavElement();
            if (elem != null)
            {
                setNavElement(elem);
            }
        }
        else
        {
            if (navDir == GuiNavDir.RIGHT && currentNavElem.navRight != null)
            {
                setNavElement(currentNavElem.navRight);
            }
            else if (navDir == GuiNavDir.LEFT && currentNavElem.navLeft != null)
            {
                setNavElement(currentNavElem.navLeft);
            }
            else if (navDir == GuiNavDir.UP && currentNavElem.navUp != null)
            {
                setNavElement(currentNavElem.navUp);
            }
            else if (navDir == GuiNavDir.DOWN && currentNavElem.navDown != null)
            {
                setNavElement(currentNavElem.navDown);
            }
        }
    }

    /// <summary>
    /// With controlNavPress, landing on a button presses it and the highlight is not moved.
    /// Otherwise the highlight goes to the element's centre for CENTER-anchored elements and to its
    /// top-left corner for all others.
    /// </summary>
    protected virtual void setNavElement(SimpleGUIElement elem)
    {
        currentNavElem = elem;
        if (currentNavElem is SimpleButton && controlNavPress)
        {
            SimpleButton btn = (SimpleButton)currentNavElem;
            btn.simulatePress();
        }
        else if (quadHilight != null)
        {
            quadHilight.tag = gameObject.tag; // tag clones our tag
            elemHilighted = elem;

            if (elem.anchorPoint == SimpleGUIElement.AnchorPoint.CENTER)
            {
                quadHilight.setPositionScreenAbsolute(new Vector2(currentNavElem.r.getCenter().x, currentNavElem.r.getCenter().y));
            }
            else
            {
                quadHilight.setPositionScreenAbsolute(new Vector2(currentNavElem.r.getLowerLeft().x, currentNavElem.r.getUpperLeft().y));
            }
        }
    }

    /// <summary>
    /// Returns the first child in sorted order that is not the highlight quad, whether or not it
    /// uses auto layout.
    /// </summary>
    protected virtual SimpleGUIElement getDefaultNavElement()
    {
        for (int i = 0; i < listChildren.Count; i++)
        {
            if (listChildren[i] != quadHilight)
            {
                return listChildren[i];
            }
        }
        return null;
    }

    public void simulatePressSelection()
    {
        SimpleGUIElement elem = getSelection();
        if (elem != null && elem is SimpleButton)
        {
            SimpleButton btn = (SimpleButton)elem;
            btn.simulatePress();
        }
    }

    public void simulatePressNav()
    {
        SimpleGUIElement elem = currentNavElem;
        if (elem != null && elem is SimpleButton)
        {
            SimpleButton btn = (SimpleButton)elem;
            btn.simulatePress();
        }
    }

    public SimpleGUIElement getCurrentNavElement()
    {
        return currentNavElem;
    }

    /// <summary>
    /// A missing selection (-1) moves to index 0. At the last element the selection passes to
    /// containerNext if set; otherwise it stays put without wrapping. For example, count 3 and
    /// index 2 hand over. The auto button press follows either branch, so after a handoff it
    /// presses whatever this container still has selected.
    /// </summary>
    protected void nextSelection()
    {
        int index = getSelectionIndex();
        int count = getSelectionCount();

        print("nextSelection: index: " + index + " count: " + count);
        if (index < count - 1)
        {
            setSelection(index + 1);
            if (setActiveChildAutoSelect)
            {
                setActiveChild(getSelection(), false);
            }
            ensureSelectionVisible();
        }
        else if (containerNext != null)
        {
            clearSelection();
            containerNext.setSelection(0);
        }

        if (controlAutoBtnPress)
        {
            simulatePressSelection();
        }
    }

    /// <summary>
    /// Index 0, and also no selection (-1), pass to containerPrev, where index 0 is selected; with
    /// no previous container the selection stays.
    /// </summary>
    protected void prevSelection()
    {
        int index = getSelectionIndex();

        if (index > 0)
        {
            setSelection(index - 1);
            if (setActiveChildAutoSelect)
            {
                setActiveChild(getSelection(), false);
            }
            ensureSelectionVisible();
        }
        else if (containerPrev != null)
        {
            clearSelection();
            containerPrev.setSelection(0);
        }

        if (controlAutoBtnPress)
        {
            simulatePressSelection();
        }
    }

    /// <summary>
    /// Coordinates off the grid give null and leave the selection unchanged.
    /// </summary>
    protected void setGridSelection(int x, int y)
    {
        SimpleGUIElement elem = getGridElement(x, y);
        if (elem != null)
        {
            setSelection(elem);
            if (setActiveChildAutoSelect)
            {
                setActiveChild(getSelection(), false);
            }
            ensureSelectionVisible();
        }
    }

    /// <summary>
    /// Needs a selection with a Renderer. The vertical target is layoutStartY minus the element's
    /// local y minus its height, unclamped. For example, start 5, local y -6 and height 1 give y =
    /// 10. The horizontal target is clamped. Either way the container jumps there, and destPos
    /// keeps a following scrollContainer from pulling it back.
    /// </summary>
    protected void ensureSelectionVisible()
    {
        if (scrollable)
        {
            // y-pos
            if (layoutMode == LayoutMode.VERTICAL)
            {
                destPos = new Vector3(transform.position.x, layoutStartY - getSelection().transform.localPosition.y - getSelection().GetComponent<Renderer>().bounds.size.y, transform.position.z);
            }
            else
            {
                destPos = clampScrollPos(new Vector3(layoutStartX - getSelection().transform.localPosition.x + getSelection().GetComponent<Renderer>().bounds.size.x, transform.position.y, transform.position.z));
            }
            myTransform.position = destPos;
        }
    }

    /// <summary>
    /// The grab offset is taken from the same anchor that destPos uses, so destPos starts at the
    /// current position and the first drag frame does not jump.
    /// </summary>
    public override bool processActivated(Vector2 pos, int fingerId)
    {
        posActivated = pos;
        if (scrollable)
        {
            grabbed = true;
            grabPosOffset = getWorldPointAnchor(pos) - myTransform.position;
            destPos = getWorldPointAnchor(pos) - grabPosOffset;
            targetScrollPos = myTransform.position;
        }
        return true;
    }

    /// <summary>
    /// Eases toward the clamped drag target by timeDeltaReal * 7 of the remaining gap; at 60 frames
    /// per second that is about 12% per frame.
    /// </summary>
    public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
    {
        destPos = getWorldPointAnchor(pos) - grabPosOffset;
        destPos = clampScrollPos(destPos);
        myTransform.position = Vector3.Lerp(myTransform.position, destPos, SimpleGUI.instance.timeDeltaReal * 7f);
        return true;
    }

    public override bool processDeactivated(Vector2 pos, int fingerId)
    {
        if (scrollable)
        {
            grabbed = false;
            StartCoroutine(scrollContainer());
        }

        return true;
    }

    /// <summary>
    /// A release more than 5% of the screen height from the press counts as a scroll; for example,
    /// on a 1080-pixel screen that is 54 pixels.
    /// </summary>
    public override bool processReleased(Vector2 pos, int fingerId)
    {
        posReleased = pos;
        if (Vector2.Distance(posActivated, posReleased) > Screen.height * 0.05f && resetSelectionOnScroll)
        {
            setSelection(-1);
        }
        if (scrollable)
        {
            grabbed = false;
            StartCoroutine(scrollContainer());
        }
        return true;
    }

    /// <summary>
    /// Returns false only when pressure is disabled. With a linked button and selection enabled,
    /// the press must land on the current selection; without a linked button, pressure selects as a
    /// tap does.
    /// </summary>
    public override bool processPressure(Vector2 pos, int fingerId)
    {
        if (!enablePressure)
        {
            return false;
        }

        if (btnPressureLink != null)
        {
            if (enableSelection)
            {
                //check if our selection is within bounds
                if (selection != null && selection == findSelectionAtPos(pos))
                {
                    btnPressureLink.simulatePress();
                }
            }
            else
            {
                btnPressureLink.simulatePress();
            }
        }
        else if (enableSelection)
        {
            processSelect(pos);
        }
        return true;
    }

    public override bool processSingleTap(Vector2 pos, int fingerId)
    {
        if (enableSelection)
        {
            processSelect(pos);
        }
        return true;
    }

    /// <summary>
    /// Each laid-out child's rect is refreshed before the hit test, and the first match in sorted
    /// order wins where children overlap. i counts laid-out children, so it matches
    /// setSelection(int). Tapping the current selection either clears it or selects it again, which
    /// re-runs the listener, the effects and the throttled sound.
    /// </summary>
    protected virtual void processSelect(Vector2 pos)
    {
        print("processSelect: " + gameObject.name + " pos: " + pos);
        int i = 0;
        foreach (SimpleGUIElement elem in listChildren)
        {
            if (!elem.useAutoLayout)
            {
                continue;
            }
            elem.calcScreenRect();
            if (elem.r.Contains(pos))
            {
                if (getSelection() == elem)
                {
                    if (deselectOnSameSelection)
                    {
                        setSelection(-1);
                    }
                    else
                    {
                        setSelection(i);
                    }
                }
                else
                {
                    setSelection(i);
                }
                return;
            }
            i++;
        }
        print("no selection found: " + gameObject.name);
        if (resetSelectionOnFail)
        {
            setSelection(-1);
        }
    }

    /// <summary>
    /// Same hit test as processSelect but without changing the selection; null when no laid-out
    /// child contains the point.
    /// </summary>
    protected SimpleGUIElement findSelectionAtPos(Vector2 pos)
    {
        foreach (SimpleGUIElement elem in listChildren)
        {
            if (!elem.useAutoLayout)
            {
                continue;
            }
            elem.calcScreenRect();
            if (elem.r.Contains(pos))
            {
                return elem;
            }
        }
        return null;
    }

    /// <summary>
    /// Eases toward destPos by timeDeltaReal * 3 of the remaining gap each frame, about 5% at 60
    /// frames per second. It stops within 0.01 world units, or as soon as a new grab starts so the
    /// drag takes over.
    /// </summary>
    protected virtual IEnumerator scrollContainer()
    {
        bool done = false;
        while (!done)
        {
            if (grabbed)
            {
                done = true;
            }
            else
            {
                if (Vector3.Distance(myTransform.position, destPos) < 0.01f)
                {
                    done = true;
                }
                else
                {
                    myTransform.position = Vector3.Lerp(myTransform.position, destPos, SimpleGUI.instance.timeDeltaReal * 3);
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Accumulates scrollY or scrollX into target, zeroing it each frame, and clamps target to the
    /// vertical or horizontal range from layout. The transform then moves toward target by
    /// timeDeltaReal * |position - target| * followSpeed. It ends within 0.001 once not grabbed, or
    /// when grabbed and the container is disabled. Input and direction are updated only in VERTICAL
    /// and HORIZONTAL modes.
    /// </summary>
    protected virtual IEnumerator scrollContainerOld()
    {
        scrollDone = false;
        scrollY = 0;
        timer = 0;
        scrollX = 0;
        while (!scrollDone)
        {
            timer += SimpleGUI.instance.timeDeltaReal;
            if (layoutMode == LayoutMode.VERTICAL)
            {
                input = scrollY;
                scrollY = 0;
                translationVector = Vector3.up;
            }
            else if (layoutMode == LayoutMode.HORIZONTAL)
            {
                input = scrollX;
                scrollX = 0;
                translationVector = Vector3.right;
            }

            if (scrollWheelAcceleration)
            {
                // Input that arrives soon after the previous input takes a bigger step. For
                // example, input 1 after 0.02 s with speed 0.4 gives 1 / 6 * 0.4 ≈ 0.067, under
                // the default 0.1 cap.
                if (input != 0)
                {
                    //Change over time so the scrolling accelerates while held
                    target += Mathf.Clamp((input / (timer * 300)) * speed, maxAcceleration * -1f, maxAcceleration);
                    timer = 0;
                }
            }
            else
            {
                target += Mathf.Clamp(input * speed, maxAcceleration * -1f, maxAcceleration);
            }

            //limit the amount of distance a target can travel 
            if (layoutMode == LayoutMode.VERTICAL)
            {
                if (target > maxY)
                {
                    target = maxY;
                }
                else if (target < 0)
                {
                    target = 0;
                }
            }
            else if (layoutMode == LayoutMode.HORIZONTAL)
            {
                if (target > maxX)
                {
                    target = maxX;
                }
                else if (target < -layoutSizeX)
                {
                    target = -layoutSizeX;
                }
            }

            // The step shrinks as the gap closes; for example, a gap of 2 at 0.016 s per frame
            // with followSpeed 0.2 moves 0.0064 that frame.
            falloff = Mathf.Abs(position - target);
            //Get the amount to travel this frame scale down using the falloff (based on how far we are away)
            translation = SimpleGUI.instance.timeDeltaReal * falloff * followSpeed;

            if (position + 0.001f < target)
            {
                myTransform.Translate(translationVector * translation);
                position += translation;
            }
            else if (position - 0.001f > target)
            {
                myTransform.Translate(translationVector * translation * -1f);
                position -= translation;
            }
            else if (!grabbed)
            {
                scrollDone = true;
            }
            else if (!isEnabled)
            {
                scrollDone = true;
            }
            yield return null;
        }
    }

}
