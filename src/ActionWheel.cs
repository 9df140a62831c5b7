/*
 * Runs a row of action buttons that fire player commands from touch, from number keys in the
 * editor, or from a controller's d-pad and triggers. A touch goes through processActivated (grab
 * the finger, full alpha), processActiveContinued (tooltip over the hovered button), and
 * processReleased (fire the button under the finger), then reset. The isEnabled flag is shared by
 * show, hide and their fade coroutines, so a later call cuts the other's fade short. Update hides
 * the wheel when the current actor dies or when the 10-second deadline set by show passes. Each
 * slot's command and data string are set by configureElement and stored per slot in a DataTable by
 * saveData and loadData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Vectrosity;

public class ActionWheel : SimpleGUIElement
{
    /// <summary>
    /// Tooltip moved above the finger to show the hovered button's elemData2 label;
    /// processActiveContinued casts it to SimpleQuad, so it has to be one.
    /// </summary>
    public SimpleGUIElement elemInfo;
    /// <summary>
    /// When set, this handler receives the chosen button in place of the button handling its own
    /// release or event.
    /// </summary>
    public ActionWheelReleased releaseHandler;
    /// <summary>
    /// Marker that Update keeps centered on the controller-selected button.
    /// </summary>
    public SimpleGUIElement elemHilight;

    /// <summary>
    /// calcScreenRect spans the wheel from the lower-left of element 0 to the upper-right of the
    /// last element, so array order matters; each element is read for BtnActorAction and Renderer
    /// components.
    /// </summary>
    public SimpleGUIElement[] actionButtons;


    /// <summary>
    /// Slot picked with the d-pad; it wraps at both ends of actionButtons.
    /// </summary>
    protected int controllerIndex;
    bool isGrabbed;
    /// <summary>
    /// Finger that grabbed the wheel, or -1 when nothing holds it.
    /// </summary>
    int fingerId = -1;

    Vector2 bottomLeft;
    Vector2 upperRight;

    /// <summary>
    /// Real time since startup at the latest grab.
    /// </summary>
    protected float timeActivated;

    /// <summary>
    /// Scratch colour reused by setAlpha for every button.
    /// </summary>
    Color c;

    /// <summary>
    /// Time.time after which Update fades the wheel out; show sets it 10 seconds ahead.
    /// </summary>
    public float timeHideActionWheel;

    public static string _Arc = "_Arc";

    private void Awake()
    {
    }


    private void Update()
    {
        // Nothing runs until the game manager exists, since the checks below read game state.
        if (GameMgr.instance == null) return;

        // Editor shortcut: keys 1 to 8 fire slots 0 to 7 directly, at most one per frame because
        // of the else-if chain; each index must exist in actionButtons.
        if (Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                simulatePressAndRelease(0);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                simulatePressAndRelease(1);
            } else if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                simulatePressAndRelease(2);
            } else if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                simulatePressAndRelease(3);
            } else if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                simulatePressAndRelease(4);
            } else if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                simulatePressAndRelease(5);
            } else if (Input.GetKeyDown(KeyCode.Alpha7))
            {
                simulatePressAndRelease(6);
            } else if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                simulatePressAndRelease(7);
            }
        }

        if (isEnabled)
        {
            // A dead actor hides the wheel at once; if the deadline has also passed, the
            // hide(false) below returns early because isEnabled is already false.
            if (PlayerInterface.instance.currentActor.isDead)
            {
                hide(true);
            }

            // The deadline check is skipped while the game is paused.
            if (Time.time > timeHideActionWheel && !MyGameMgr.getInstance().isGamePaused())
            {
                hide(false);
            }
        }

      

        if (InputHandler.hasController && isEnabled)
        {
            // Left or right moves the selection by one and wraps: with 6 buttons, left from 0
            // gives 5 and right from 5 gives 0. readyActionWheel is called before each move.
            int dirAxis = InputHandler.instance.mapControllerInput[InputHandler.ControllerInput.DpadX].getAxisDiscreteWithInterval();



            // we use the dpad as a movement control for moving the "hilight"
            if (dirAxis == -1)
            {
                PlayerInterface.instance.readyActionWheel();
                controllerIndex--;
                if (controllerIndex < 0)
                {
                    controllerIndex = actionButtons.Length - 1;
                }
            }
            else if (dirAxis == 1)
            {
                PlayerInterface.instance.readyActionWheel();
                controllerIndex++;
                if (controllerIndex >= actionButtons.Length)
                {
                    controllerIndex = 0;
                }
            }


            // Either trigger fires the selected slot, and the else-if fires it only once when both
            // are held.
            if (InputHandler.instance.mapControllerInput[InputHandler.ControllerInput.LTrigger].getAxisDiscreteWithInterval() != 0)
            {
                simulatePressAndRelease(controllerIndex);
            }
            else if (InputHandler.instance.mapControllerInput[InputHandler.ControllerInput.RTrigger].getAxisDiscreteWithInterval() != 0)
            {
                simulatePressAndRelease(controllerIndex);
            }

            // The highlight follows the selection every frame while a controller is present and
            // the wheel is enabled.
            showHilight(controllerIndex);
        }
        else
        {
            // Without a controller, or while the wheel is hidden, the highlight is kept hidden.
            if (elemHilight.isEnabled)
            {
                elemHilight.hide(true);
            }
        }
    }


    /// <summary>
    /// show is called only when the highlight is hidden, so it isn't re-shown every frame; only its
    /// position is updated.
    /// </summary>
    protected void showHilight(int index)
    {
        if (!elemHilight.isEnabled)
        {
            elemHilight.show(true);
        }
        elemHilight.setPositionScreenAbsolute(actionButtons[index].r.getCenter());
    }


    /// <summary>
    /// Routes a slot the same way as a real release but without the scale pulse or effectReleased;
    /// with no handler, the button's BtnActorAction.onEvent is called.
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


    /// <summary>
    /// With button 0's lower-left at (100, 50) and the last button's upper-right at (700, 150), r
    /// becomes x 100, y 50, width 600, height 100.
    /// </summary>
    public override void calcScreenRect()
    {
        bottomLeft = actionButtons[0].r.getLowerLeft();
        upperRight = actionButtons[actionButtons.Length - 1].r.getUpperRight();

        r.Set(bottomLeft.x, bottomLeft.y, upperRight.x - bottomLeft.x, upperRight.y - bottomLeft.y);
    }


    /// <summary>
    /// The initialized guard stops the wheel from being registered with SimpleGUI twice; the rect
    /// is computed first so isInBounds has bounds.
    /// </summary>
    public override void init()
    {
        if (initialized) return;
        base.init();

        fingerId = -1;

        calcScreenRect();
        reset();

        SimpleGUI.instance.addElement(this, true);
    }


    /// <summary>
    /// Every slot goes to None, which gives it the empty icon and the "(Empty)" label.
    /// </summary>
    public void clear()
    {
        for (int i = 0; i < actionButtons.Length; i++)
        {
            configureElement(actionButtons[i], PlayerInterface.PlayerCommand.None, string.Empty);
        }
    }

    /// <summary>
    /// Storing the finger lets isInBounds keep this touch after it leaves r.
    /// </summary>
    public override bool processActivated(Vector2 pos, int fingerId)
    {
        setAlpha(1f);
        isGrabbed = true;
        this.fingerId = fingerId;

        timeActivated = Time.realtimeSinceStartup;

        return true;
    }

    /// <summary>
    /// Every button containing pos is checked, so where buttons overlap the last one sets the
    /// label. The tooltip sits 10% of the screen height above the finger and is sized to its text
    /// in world units plus 1 by 0.5 of padding.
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

    /// <summary>
    /// Ends the grab without firing any button.
    /// </summary>
    public override bool processDeactivated(Vector2 pos, int fingerId)
    {
        reset();
        elemInfo.hide(true);

        return true;
    }

    /// <summary>
    /// Every button containing the release point fires, pulses to 1.1 scale and back over 0.3
    /// seconds, and runs its effectReleased; the grab is reset whether or not any button was hit.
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
    /// The grabbing finger counts as inside wherever it is; any other touch must fall inside r.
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
    /// Only the alpha of each button's material colour changes; Renderer.material gives each
    /// renderer its own material instance.
    /// </summary>
    public void setAlpha(float f)
    {
        for (int i = 0; i < actionButtons.Length; i++)
        {
            c = actionButtons[i].GetComponent<Renderer>().material.color;
            c.a = f;
            actionButtons[i].GetComponent<Renderer>().material.color = c;
        }
    }

    /// <summary>
    /// Every call restarts the 10-second auto-hide deadline, even when the wheel is already shown.
    /// </summary>
    public override void show(bool immediate)
    {
        timeHideActionWheel = Time.time + 10.0f;

        setAlpha(0f);


        for (int i = 0; i < actionButtons.Length; i++)
        { 
            actionButtons[i].show(true);
        }

        // An already-enabled wheel jumps to full alpha, which overrides any fade-in still running.
        if (isEnabled)
        {
            // if the action wheel is still coming in and the player is already firing 
            setAlpha(1f);

            return;
        }

        if (immediate)
        {
            isEnabled = true;
            setAlpha(1f);
        }
        else
        {
            // isEnabled is set before the coroutine starts so that a hide during the fade stops
            // doShow.
            isEnabled = true;
            StartCoroutine(doShow());
        }
    }

    /// <summary>
    /// t is taken before the frame delta is added, so the first frame shows alpha 0; with
    /// 0.1-second frames the alpha runs about 0, 0.33, 0.67, then 1. Time advances by SimpleGUI's
    /// timeDeltaReal.
    /// </summary>
    IEnumerator doShow()
    {
        calcScreenRect();

        float timeToShow = 0.3f;
        bool done = false;
        float timeElapsed = 0;
        float t = 0f;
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
                setAlpha(t);
            }
            yield return null;
        }

        calcScreenRect();
    }


    /// <summary>
    /// An immediate hide always hides the buttons and zeroes alpha, even on a wheel that is already
    /// hidden; a faded hide is ignored then.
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

    public void hideActionButtons()
    {
        for (int i = 0; i < actionButtons.Length; i++)
        {
            actionButtons[i].hide(true);
        }
        setAlpha(0.0f);
    }


    /// <summary>
    /// This mirrors doShow with alpha 1 - t. If the wheel is shown again, the loop stops and the
    /// buttons stay visible, because they are hidden only while isEnabled is still false.
    /// </summary>
    IEnumerator doHide()
    {
        calcScreenRect();

        float timeToHide = 0.3f;
        bool done = false;
        float timeElapsed = 0;
        float t = 0f;
        while (!done)
        {
            t = timeElapsed / timeToHide;
            timeElapsed += SimpleGUI.instance.timeDeltaReal;
            if (t >= 1.0f)
            {
                done = true;
                t = 1f;
            }

            if (isEnabled) // were back into showing, probably no time to reset - just stop coroutine
            {
                done = true;
            }
            else
            {
                setAlpha(1f - t);
            }
            yield return null;
        }


        if (!isEnabled)
        {
            hideActionButtons();
        }

        calcScreenRect();
    }

    /// <summary>
    /// elemData1 keeps the raw id that saveData stores, and elemData2 is the label the tooltip
    /// shows. Item and Ability look up their definition by that id; any other command leaves the
    /// icon and label as they were.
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
    /// Index 2 with "cmd" gives "ActionWheel.2.cmd".
    /// </summary>
    protected string getDataId(int index, string suffix)
    {
        return "ActionWheel." + index + "." + suffix;
    }

    /// <summary>
    /// Stores each slot's command as an int and its data string.
    /// </summary>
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
    /// Missing keys fall back to None and an empty string, which configureElement turns into an
    /// empty slot.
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
