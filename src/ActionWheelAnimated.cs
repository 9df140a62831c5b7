/*
 * Runs a row of action buttons that fly out horizontally from basePos while fading in when shown,
 * and slide back while fading out when hidden. Awake builds one WheelInfo per button. doShow and
 * doHide fill in each WheelInfo's start and end offsets from the first button's width, then lerp
 * each button between basePos plus those offsets. basePos comes from setPositionDefault, which
 * uses the screen position init computed, or from setPositionToShow, and it is read on every frame
 * of either animation. Touch grab, tooltip, release routing, slot configuration and DataTable save
 * and load work per slot as in the non-animated wheel. Input covers touch and editor number keys
 * only, with no controller selection or timed auto-hide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Vectrosity;


/// <summary>
/// Holds the per-button offsets, relative to basePos, that the show and hide animations move
/// between.
/// </summary>
public class WheelInfo
{
    /// <summary>
    /// Near the centre: half a button width to the left for the first half of the buttons and to
    /// the right for the rest.
    /// </summary>
    public Vector2 offsetPosStart;
    /// <summary>
    /// Final spot in the row, one button width apart from its neighbours.
    /// </summary>
    public Vector2 offsetPosEnd;

    public VectorLine arrowLine;
    public WheelInfo (string lineName, Material lineMaterial)
    {
    }

    public void drawLine(Vector2 p1, Vector2 p2)
    {
    }

    public void clearLine()
    {
    }

}

public class ActionWheelAnimated : SimpleGUIElement
{
    public SimpleGUIElement elemInfo;

    /// <summary>
    /// Has a default value; no code in this class reads it.
    /// </summary>
    public Vector2 offsetDistRel = new Vector2(0.1f, 0.1f);


    public ActionWheelReleased releaseHandler;


    /// <summary>
    /// Awake sizes wheelInfo from this array, so the array must be filled before Awake runs.
    /// </summary>
    public SimpleGUIElement[] actionButtons;

    public Material lineMaterial;
    protected WheelInfo[] wheelInfo;

    protected bool isGrabbed;
    /// <summary>
    /// Stays at its default of 0 until init sets it to -1.
    /// </summary>
    protected int fingerId;

    protected Vector2 basePos;


    Vector2 bottomLeft;
    Vector2 upperRight;

    protected float timeActivated;

    /// <summary>
    /// Screen position of relPos, captured in init; assigning it to the Vector2 basePos drops z.
    /// </summary>
    protected Vector3 defaultPos;

    /// <summary>
    /// Fires a slot as a release would, but without the scale pulse or effectReleased.
    /// </summary>
    protected void simulatePressAndRelease(int index)
    {
        if (releaseHandler != null)
        {
            releaseHandler(actionButtons[index]);
        }
        else
        {
            BtnActorAction btn = actionButtons[index].GetComponent<BtnActorAction>();
            btn.onEvent(actionButtons[index]);
        }
    }

    public static string _Arc = "_Arc";

    private void Awake()
    {
        // One WheelInfo per button, so wheelInfo and actionButtons share indices throughout.
        wheelInfo = new WheelInfo[actionButtons.Length];
        for (int i = 0; i < wheelInfo.Length; i++)
        {
            wheelInfo[i] = new WheelInfo("ActionWheelLine"+i, lineMaterial);
        }
    }


    private void Update()
    {
        // Editor shortcut: keys 1 to 8 fire slots 0 to 7, at most one per frame.
        if (Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                simulatePressAndRelease(0);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                simulatePressAndRelease(1);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                simulatePressAndRelease(2);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                simulatePressAndRelease(3);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                simulatePressAndRelease(4);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                simulatePressAndRelease(5);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha7))
            {
                simulatePressAndRelease(6);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                simulatePressAndRelease(7);
            }
        }
    }


    /// <summary>
    /// The bounds run from button 0's lower-left to the last button's upper-right, so they are only
    /// meaningful once the buttons are laid out in that order.
    /// </summary>
    public override void calcScreenRect()
    {
        bottomLeft = actionButtons[0].r.getLowerLeft();
        upperRight = actionButtons[actionButtons.Length - 1].r.getUpperRight();

        r.Set(bottomLeft.x, bottomLeft.y, upperRight.x - bottomLeft.x, upperRight.y - bottomLeft.y);
    }


    /// <summary>
    /// The initialized guard prevents double registration; defaultPos is captured here because
    /// relPos is the wheel's own laid-out position.
    /// </summary>
    public override void init()
    {
        if (initialized) return;
        base.init();

        fingerId = -1;

        calcScreenRect();
        reset();

        defaultPos = guiToScreen(relPos);

        SimpleGUI.instance.addElement(this, true);
    }


    public void clear()
    {
        for (int i = 0; i < actionButtons.Length; i++)
        {
            configureElement(actionButtons[i], PlayerInterface.PlayerCommand.None, string.Empty);
        }
    }

    /// <summary>
    /// Records the grabbing finger so isInBounds keeps following it outside r.
    /// </summary>
    public override bool processActivated(Vector2 pos, int fingerId)
    {
        isGrabbed = true;
        this.fingerId = fingerId;

        timeActivated = Time.realtimeSinceStartup;

        return true;
    }

    /// <summary>
    /// Every button under the finger is checked, so the last overlapping one sets the label; the
    /// tooltip floats 10% of the screen height above the finger, sized to its text plus 1 by 0.5 of
    /// padding.
    /// </summary>
    public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
    {
        base.processActiveContinued(pos, posDelta, fingerId);

        bool anyActionButtonsInBounds = false;
        for (int i = 0; i < actionButtons.Length; i++)
        {
            if (actionButtons[i].r.Contains(pos))
            {
                elemInfo.setPositionScreenAbsolute(pos + new Vector2(0.0f, Screen.height * 0.1f));
                elemInfo.setLabelText(actionButtons[i].elemData2);
                SimpleQuad quad = (SimpleQuad)elemInfo;
                quad.setSize(quad.screenSizeToWorldSize(elemInfo.getTextElement().r.getSize()) + new Vector2(1f, 0.5f));
                anyActionButtonsInBounds = true;
            }
        }
        if (anyActionButtonsInBounds)
        {
            elemInfo.show(true);
        }
        else
        {
            elemInfo.hide(true);
        }

        return true;
    }

    public override bool processDeactivated(Vector2 pos, int fingerId)
    {
        reset();
        elemInfo.hide(true);

        return true;
    }

    /// <summary>
    /// Every button containing the release point fires through releaseHandler or its own
    /// processReleased, pulses in scale, and runs effectReleased; the grab is reset either way.
    /// </summary>
    public override bool processReleased(Vector2 pos, int fingerId)
    {
        // when released, see if its inside a button

        
        Debug.Log("Action Wheel processReleased");

        for (int i = 0; i < actionButtons.Length; i++)
        {
            if (actionButtons[i].r.Contains(pos))
            {
                if (releaseHandler != null)
                {
                    releaseHandler(actionButtons[i]);
                }
                else
                {
                    actionButtons[i].processReleased(pos, fingerId);
                }

                actionButtons[i].animateScale(TransformAnimator.TransformOp.PingPong, Vector3.one * 1.1f, Vector3.one, 0.0f, 0.3f);
                if (actionButtons[i].effectReleased != null)
                {
                    actionButtons[i].effectReleased.execute(actionButtons[i]);
                }
            }
        }

        reset();
        elemInfo.hide(true);

        return true;
    }

    protected void reset()
    {
        isGrabbed = false;
        fingerId = -1;
    }


    /// <summary>
    /// The grabbing finger counts as inside wherever it is; any other touch must fall within r.
    /// </summary>
    public override bool isInBounds(Vector2 pos, int fingerId)
    {
        // if the object is grabbed then we want to keep running no matter where the finger
        // is
        if (isGrabbed && (fingerId == this.fingerId))
        {
            return true;
        }

        if (r.Contains(pos))
        {
            return true;
        }

        return false;
    }


    public void forceReset()
    {
        reset();
    }




    /// <summary>
    /// Both values of immediate run the same fly-out animation; a call while already enabled does
    /// nothing.
    /// </summary>
    public override void show(bool immediate)
    {
        if (isEnabled) return;
        isEnabled = true;
        
        StartCoroutine(doShow());
    }


    /// <summary>
    /// Puts the animation centre back at the position captured in init.
    /// </summary>
    public void setPositionDefault()
    {
        basePos = defaultPos;
    }

    /// <summary>
    /// The next show or hide animates around this screen point.
    /// </summary>
    public void setPositionToShow(Vector2 screenPos)
    {
        basePos = screenPos;
    }


    /// <summary>
    /// All buttons are shown fully transparent at the start, then alpha and position advance
    /// together over 0.3 seconds of timeDeltaReal.
    /// </summary>
    IEnumerator doShow()
    {
        calcScreenRect();

        float timeToShow = 0.3f;
        bool done = false;
        float timeElapsed = 0;
        float t = 0f;

        // Layout example with 4 buttons 100 wide: half is 2, so buttons 0 and 1 start at -50 and
        // end at -150 and -50, while buttons 2 and 3 start at 50 and end at 50 and 150. With an
        // odd count the extra button goes to the right: for 5 buttons the ends are -150 to 250.
        int halfElementSize = wheelInfo.Length / 2;
        float offsetDistance = 0;

        Color c;

        for (int i = 0; i < wheelInfo.Length; i++)
        {
            actionButtons[i].show(true);
            c = actionButtons[i].GetComponent<Renderer>().material.color;
            c.a = 0f;
            actionButtons[i].GetComponent<Renderer>().material.color = c;

            // Every button is spaced by the width of button 0.
            float screenSizeX = actionButtons[0].r.getSize().x;

            if (i < halfElementSize)
            {
                // the offset is from the center - for left hand side b=the first half of the elements
                wheelInfo[i].offsetPosStart = new Vector2(-screenSizeX * 0.5f, 0);
                offsetDistance = 0.5f * (screenSizeX) + (halfElementSize - i) * (-screenSizeX);
            } else
            {
                wheelInfo[i].offsetPosStart = new Vector2(screenSizeX * 0.5f, 0);
                offsetDistance = (screenSizeX * 0.5f) + (i - halfElementSize) * (screenSizeX);
            }
            wheelInfo[i].offsetPosEnd = new Vector2(offsetDistance, 0);
        }

        while (!done)
        {
            t = timeElapsed / timeToShow;
            timeElapsed += SimpleGUI.instance.timeDeltaReal;
            if (t >= 1.0f)
            {
                done = true;
                t = 1f;
            }

            if (!isEnabled) // we may have been hidden before we finished showing
            {
                done = true;
            }
            else
            {
                // The colour comes from button 0, so every button receives button 0's RGB with
                // alpha t.
                c = actionButtons[0].GetComponent<Renderer>().material.color;
                c.a = t;

                for (int i = 0; i < actionButtons.Length; i++)
                {
                    // At t = 0.5, button 0 in the example above sits at basePos + (-100, 0).
                    Vector2 pos = Vector2.Lerp(basePos + wheelInfo[i].offsetPosStart, basePos + wheelInfo[i].offsetPosEnd, t);

                    actionButtons[i].setPositionScreenAbsolute(pos);
                    actionButtons[i].GetComponent<Renderer>().material.color = c;
                }
            }
            yield return null;
        }

        // The bounds are recomputed after the buttons settle, so hit tests use the final layout.
        calcScreenRect();
    }


    /// <summary>
    /// An immediate hide also calls clearLine on every WheelInfo, which the animated hide does not
    /// do.
    /// </summary>
    public override void hide(bool immediate)
    {
        if (immediate)
        {
            isEnabled = false;

            hideActionButtons();
        }
        else
        {
            if (!isEnabled) return;

            isEnabled = false;
            StartCoroutine(doHide());
        }
    }

    /// <summary>
    /// wheelInfo is indexed by button index, so both arrays must have the same length.
    /// </summary>
    public void hideActionButtons()
    {
        Debug.Log("HIDE action wheel");
        for (int i = 0; i < actionButtons.Length; i++)
        {
            actionButtons[i].hide(true);
            wheelInfo[i].clearLine();
        }
    }


    /// <summary>
    /// Offsets are rebuilt the same way as in doShow, then each button runs from its end offset
    /// back to its start while alpha falls from 1 to 0.
    /// </summary>
    IEnumerator doHide()
    {
        calcScreenRect();

        float timeToHide = 0.3f;
        bool done = false;
        float timeElapsed = 0;
        float t = 0f;

        int halfElementSize = wheelInfo.Length / 2;
        float offsetDistance = 0;

        Color c;

        for (int i = 0; i < wheelInfo.Length; i++)
        {
            actionButtons[i].show(true);
            c = actionButtons[i].GetComponent<Renderer>().material.color;
            c.a = 0f;
            actionButtons[i].GetComponent<Renderer>().material.color = c;

            float screenSizeX = actionButtons[0].r.getSize().x;

            if (i < halfElementSize)
            {
                // the offset is from the center - for left hand side b=the first half of the elements
                wheelInfo[i].offsetPosStart = new Vector2(-screenSizeX * 0.5f, 0);
                offsetDistance = 0.5f * (screenSizeX) + (halfElementSize - i) * (-screenSizeX);
            }
            else
            {
                wheelInfo[i].offsetPosStart = new Vector2(screenSizeX * 0.5f, 0);
                offsetDistance = (screenSizeX * 0.5f) + (i - halfElementSize) * (screenSizeX);
            }
            wheelInfo[i].offsetPosEnd = new Vector2(offsetDistance, 0);
        }



        // This loop stops without hiding the buttons if the wheel is shown again before the 0.3
        // seconds have passed.
        while (!done)
        {
            if (isEnabled) yield break; // shown again before we finished hiding

            t = timeElapsed / timeToHide;
            timeElapsed += SimpleGUI.instance.timeDeltaReal;
            if (t >= 1.0f)
            {
                done = true;
                t = 1f;
            }

            c = actionButtons[0].GetComponent<Renderer>().material.color;
            c.a = 1f - t;
            for (int i = 0; i < actionButtons.Length; i++)
            {
                Vector2 pos = Vector2.Lerp(basePos + wheelInfo[i].offsetPosEnd, basePos + wheelInfo[i].offsetPosStart, t);

                actionButtons[i].setPositionScreenAbsolute(pos);
                actionButtons[i].GetComponent<Renderer>().material.color = c;
            }

            yield return null;
        }

        // The buttons are hidden only after a full fade-out.
        for (int i = 0; i < wheelInfo.Length; i++)
        {
            actionButtons[i].hide(true);
        }

        calcScreenRect();
    }


    /// <summary>
    /// elemData1 keeps the id that saveData stores, and elemData2 holds the tooltip label; commands
    /// other than None, Item and Ability keep their old icon and label.
    /// </summary>
    public void configureElement(SimpleGUIElement elem, PlayerInterface.PlayerCommand cmd, string sData)
    {
        BtnActorAction btn = elem.GetComponent<BtnActorAction>();
        btn.command = cmd;
        elem.elemData1 = sData;
        if (cmd == PlayerInterface.PlayerCommand.None)
        {
            elem.GetComponent<Renderer>().material.mainTexture = MyGameMgr.getInstance().iconTexEmpty;
            elem.elemData2 = "(Empty)";
        }
        else if (cmd == PlayerInterface.PlayerCommand.Item)
        {
            ItemDef def = ItemDefMgr.getItemDef(sData);
            elem.GetComponent<Renderer>().material.mainTexture = def.getGuiIconTexture();
            elem.elemData2 = def.name;
        }
        else if (cmd == PlayerInterface.PlayerCommand.Ability)
        {
            TalentDef def = TalentDefMgr.getTalentDef(sData);
            elem.GetComponent<Renderer>().material.mainTexture = def.getGuiIconTexture();
            elem.elemData2 = def.name;
        }
    }



    /// <summary>
    /// Uses the same key prefix as the non-animated wheel, so either class can read slots saved by
    /// the other.
    /// </summary>
    protected string getDataId(int index, string suffix)
    {
        return "ActionWheel." + index + "." + suffix;
    }

    public void saveData(DataTable dt)
    {
        for (int i = 0; i < actionButtons.Length; i++)
        {
            BtnActorAction btn = actionButtons[i].GetComponent<BtnActorAction>();
            dt.setInt(getDataId(i, "cmd"), (int)btn.command);
            dt.setString(getDataId(i, "data"), actionButtons[i].elemData1);
        }
    }

    /// <summary>
    /// A slot with no saved keys becomes None with empty data.
    /// </summary>
    public void loadData(DataTable dt)
    {
        for (int i = 0; i < actionButtons.Length; i++)
        {
            BtnActorAction btn = actionButtons[i].GetComponent<BtnActorAction>();
            int cmdValue = dt.getInt(getDataId(i, "cmd"), (int)PlayerInterface.PlayerCommand.None);
            string sData = dt.getString(getDataId(i, "data"), string.Empty);
            configureElement(actionButtons[i], (PlayerInterface.PlayerCommand)cmdValue, sData);
        }
    }


}
