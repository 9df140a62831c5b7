/*
 * Persistent gate made of one or more pieces that move and/or rotate between their recorded closed
 * pose and a target transform. Awake collects the non-null unlock conditions, records each piece's
 * closed pose and registers the gate with the game manager. Saving writes the open flag, and init
 * level THREE reopens a saved-open gate instantly. onActivate checks conditions and any KeyLock,
 * opens with an animated move and can consume key items; it closes again only in MANUAL mode,
 * while AUTO gates close themselves on a tick. open and close set isOpen first, and the shared
 * coroutine moveGate reads it every frame to choose the direction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Gate : GameBehaviourPersistent
{
    /// <summary>
    /// Key in the gate's data table for the saved open state.
    /// </summary>
    public static string PROP_IS_OPEN = "isOpen";

    public enum GateClose
    {
        /// <summary>
        /// NEVER: neither onActivate nor onGameTick closes it; MANUAL: activating an open gate
        /// closes it; AUTO: onGameTick closes it after autoCloseSeconds.
        /// </summary>
        NEVER, MANUAL, AUTO
    }
    
    public GatePiece[] gatePieces;
    public ConditionDef[] unlockConditions;
    public bool consumeKey;
    public GateClose gateClose;

    /// <summary>
    /// Duration of the open and close animation in seconds; it also sets the activation cooldown,
    /// which is openTime plus 0.1 s.
    /// </summary>
    public float openTime = 1f;
    public float autoCloseSeconds = 5f;

    public GameObject objDisableOnOpen;

    public GameObject objAudioSource;

    public bool isOpen { get; set; }
    
    protected ConditionalDataDef condDataDef;

    protected float timeLastActivate = 0f;
    protected float timeLastOpened;
    protected float timeLastClosed;

    void Awake()
    {
        ID = generateID();
        GameMgr.registerGameBehaviour(this);
        condDataDef = new ConditionalDataDef();
        for(int i = 0; i < unlockConditions.Length; i++)
        {
            if (unlockConditions[i] != null)
            {
                condDataDef.addCondition(unlockConditions[i]);                
            }
        }
        for(int i = 0; i < gatePieces.Length; i++)
        {
            // The closed pose is taken from the pose at Awake, so pieces must be placed closed in
            // the scene.
            gatePieces[i].posClosed = gatePieces[i].tObj.position;
            gatePieces[i].rotClosed = gatePieces[i].tObj.rotation;
            // tFactor speeds up a single piece; a value of 0 is treated as 1. With tFactor 2, a
            // piece finishes at half of openTime.
            if(gatePieces[i].tFactor == 0)
            {
                gatePieces[i].tFactor = 1; 
            }
        }
    }
    
    public override void onGameInit(InitLevel level)
    {
        if (level == InitLevel.THREE)
        {
            restoreState();
        }        
    }

    public override void onGameTick()
    {
        // Opened at 20 s with autoCloseSeconds 5, the gate closes on the first tick after 25 s.
        if (isOpen && gateClose == GateClose.AUTO && Time.time - timeLastOpened > autoCloseSeconds)
        {
            close(true);
        }
    }

    protected void restoreState()
    {
        DataTable data = getDataTable();
        bool wasOpen = data.getBool(PROP_IS_OPEN, false);
        if (wasOpen)
        {
            // A saved-open gate is reopened with wasActivated false, so its pieces snap to the
            // open pose without sound; a saved-closed gate keeps its Awake pose.
            open(false);
        }
    }
    
    public override void onGameSave()
    {
        DataTable data = getDataTable();
        if (data == null)
        {
            LogMgr.log(MyGameMgr.LOG_DATA, "*****Gate has no ID assignged!");
            return;
        }
        data.setBool(PROP_IS_OPEN, isOpen);
    }

    // Either user or activator object has activated (triggered) gate
    public void onActivate()
    {
        // With openTime 1, activations less than 1.1 s apart are ignored, which covers the full
        // animation time.
        if (Time.time - timeLastActivate < openTime + .1f)
        {
            return;
        } 
        timeLastActivate = Time.time;

        if(!isOpen)
        {
            // Conditions are checked before the KeyLock. The cooldown timestamp has already been
            // updated, so a refused attempt also starts the cooldown.
            if (!condDataDef.isConditionsMet())
            {
                GameEventLog.instance.onGameEvent("The gate is sealed.");
                return;
            }
            // tryActivate returns true only when there is no lock or it is already unlocked.
            // Unlocking with a key returns false, so that activation leaves the gate shut and a
            // later one opens it.
            if(!KeyLock.tryActivate(gameObject))
            {
                return;
            }
        }

        if (!isOpen)
        {
            open(true);

            // For each HAS_ITEM_WITH_ID condition, one matching item instance found in the current
            // actor's inventory is consumed.
            if (consumeKey)
            {
                for (int i = 0; i < unlockConditions.Length; i++)
                {
                    if (unlockConditions[i].type == ConditionDef.ConditionType.HAS_ITEM_WITH_ID)
                    {
                        ItemInstance itemInst = PlayerInterface.instance.currentActor.inventory.findItembyId(unlockConditions[i].sData);
                        if (itemInst != null)
                        {
                            print("Consume key ID: " + unlockConditions[i].sData);
                            PlayerInterface.instance.currentActor.inventory.consumeItemInstance(itemInst);
                        }
                    }
                }
            } 

        }
        else
        {
            if(gateClose == GateClose.MANUAL)
            {
                close(true);
            }            
        }

    }

    public void open(bool wasActivated)
    {
        timeLastOpened = Time.time;
        isOpen = true;

        // Non-MANUAL gates drop their collider while open; close always re-enables it.
        if(gateClose != GateClose.MANUAL && GetComponent<Collider>() != null)
        {
            GetComponent<Collider>().enabled = false;
        }

        GameUtil.setActiveState(gameObject, true);
        if(objDisableOnOpen != null)
        {
            GameUtil.setActiveState(objDisableOnOpen, false);
        }

        if (wasActivated)
        {
            // Stops a running move so that only one coroutine animates the pieces; the new one
            // starts from their current positions.
            StopAllCoroutines();
            StartCoroutine(moveGate());
        }
        else
        {
            // With t = 1 each lerp returns its target exactly, whatever posTmp holds.
            updatePositionOpen(1);
        }
    }

    public void close(bool wasActivated)
    {
        timeLastClosed = Time.time;
        isOpen = false;
        if (GetComponent<Collider>() != null)
        {
            GetComponent<Collider>().enabled = true;
        }

        if(wasActivated)
        {
            StopAllCoroutines();
            StartCoroutine(moveGate());
        }
        else
        {
            updatePositionClose(1);
        }
    }

    /// <summary>
    /// Plays the audio source on objAudioSource when that object is set, otherwise the gate's own.
    /// It captures the current positions as posTmp, so an interrupted move continues from where it
    /// stopped. Then each frame t = elapsed / openTime, capped at 1 on the last frame; with
    /// openTime 1, t is 0.5 at 0.5 s, and a piece with tFactor 2 is already at its end.
    /// </summary>
    protected IEnumerator moveGate()
    {
        if(objAudioSource != null)
        {
            if(objAudioSource.GetComponent<AudioSource>() != null)
            {
                objAudioSource.GetComponent<AudioSource>().Play();
            }
        }
        else if (GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().Play();
        }

        bool done = false;

        float timeElapsed = 0f;

        for (int i = 0; i < gatePieces.Length; i++)
        {
            gatePieces[i].posTmp = gatePieces[i].tObj.position;
        }

        while (!done)
        {
            timeElapsed += Time.deltaTime;
            
            float t = timeElapsed / openTime;

            if(t >= 1)
            {
                t = 1;
                done = true;
            }

            if (isOpen)
            {
                updatePositionOpen(t);
            }
            else
            {
                updatePositionClose(t);
            }

            yield return null;
        }

    }

    protected void updatePositionOpen(float t)
    {
        for (int i = 0; i < gatePieces.Length; i++)
        {
            if (gatePieces[i].movePosition)
            {
                gatePieces[i].tObj.position = Vector3.Lerp(gatePieces[i].posTmp, gatePieces[i].tOpen.position, Mathf.Clamp(t * gatePieces[i].tFactor, 0, 1));
            }
            if (gatePieces[i].moveRotation)
            {
                // Rotation lerps from rotClosed rather than the current rotation, while position
                // lerps from the captured posTmp.
                gatePieces[i].tObj.rotation = Quaternion.Lerp(gatePieces[i].rotClosed, gatePieces[i].tOpen.rotation, Mathf.Clamp(t * gatePieces[i].tFactor, 0, 1));
            }
        }
    }

    protected void updatePositionClose(float t)
    {
        for (int i = 0; i < gatePieces.Length; i++)
        {
            if (gatePieces[i].movePosition)
            {
                gatePieces[i].tObj.position = Vector3.Lerp(gatePieces[i].posTmp, gatePieces[i].posClosed, Mathf.Clamp(t * gatePieces[i].tFactor, 0, 1));
            }
            if (gatePieces[i].moveRotation)
            {
                // Closing rotation always runs from the target rotation back to rotClosed.
                gatePieces[i].tObj.rotation = Quaternion.Lerp(gatePieces[i].tOpen.rotation, gatePieces[i].rotClosed, Mathf.Clamp(t * gatePieces[i].tFactor, 0, 1));
            }
        }
    }
    
}
