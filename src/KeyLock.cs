/*
 * Persistent lock on an object. It has a level, an optional key item and an optional daily
 * schedule that relocks at hourLocked and unlocks at hourUnlocked. Callers such as Gate use the
 * static tryActivate, which lets unlocked objects pass, unlocks with a key, or starts a lockpick
 * through the player's talent and sets currentLock until onLockpickRelease opens it. Saving stores
 * the level and the last tick; at init level THREE the saved level is restored and then corrected
 * for any scheduled toggle since that tick. Hidden locks become unlocked when looked at.
 */
using UnityEngine;

public class KeyLock : GameBehaviourPersistent
{
    public enum LockLevel
    {
        Unlocked,
        Very_Easy,
        Easy,
        Average,
        Hard,
        Very_Hard,
        Impossible,
        Hidden
    }

    /// <summary>
    /// The lock being picked; set in startLockpick and cleared in onLockpickRelease.
    /// </summary>
    public static KeyLock currentLock;

    public static string PROP_LOCK_LEVEL = "lockLevel";
    public static string PROP_LAST_TICKED = "lastTick";

    public LockLevel lockLevel = LockLevel.Average;
    public string keyItemId;
    public bool resetOnSceneChange;
    /// <summary>
    /// Schedule hours; if either is 0 the schedule is off, so hour 0 cannot serve as a toggle hour.
    /// </summary>
    public int hourLocked;
    public int hourUnlocked;
    public bool consumeKey;
    public string msgImpossible;

    /// <summary>
    /// Inspector level captured in Awake, before restoreData overwrites lockLevel; relocking and
    /// scene resets return to it.
    /// </summary>
    protected LockLevel defaultLockLevel;

    /// <summary>
    /// gameTick seen by the last onGameTick; it is saved so that loading can tell whether a toggle
    /// happened afterwards.
    /// </summary>
    protected int lastTick;

    protected Color colCrime = Color.red;

    void Awake ()
    {
        // Without a game manager nothing registers, and defaultLockLevel keeps the enum default,
        // Unlocked.
        if (GameMgr.instance == null)
            return;

        defaultLockLevel = lockLevel;

        ID = generateID();
        GameMgr.registerGameBehaviour(this, 0.5f);
	}

    public override void onGameInit(InitLevel initLevel)
    {
        if (initLevel == InitLevel.THREE)
        {
            restoreData();
            if (hourLocked != 0 && hourUnlocked != 0)
            {
                int tickLastToggle = 0;
                bool wasLockEvent = false;
                getLastTickToggleEventInfo(out tickLastToggle, out wasLockEvent);
                // Saved at tick 100 with the lock hour last at tick 120 and the unlock hour at 90:
                // 120 > 100 and it was a lock event, so the default level returns. If the latest
                // toggle is non-zero and at or before the saved tick, the saved level stands.
                if (tickLastToggle > lastTick)
                {
                    if (wasLockEvent)
                    {
                        lockLevel = defaultLockLevel;
                    }
                    else
                    {
                        lockLevel = LockLevel.Unlocked;
                    }

                }
                else if(tickLastToggle == 0)
                {
                    // When the latest toggle tick is 0, the result falls back to MyGameMgr's
                    // time-window test over the two hours: inside gives the default level, outside
                    // unlocks.
                    if (MyGameMgr.getInstance().isInTimeWindow(hourLocked, hourUnlocked))
                    {
                        lockLevel = defaultLockLevel;
                    }
                    else
                    {
                        lockLevel = LockLevel.Unlocked;
                    }
                }
            }
        }
    }

    public override void onUpdate()
    {
        if (SwipeLook.instance.isLookTarget(gameObject))
        {
            SwipeLook.instance.updateLookIcon();
        }
    }

    public Color getLockColorCode()
    {
        // Red when findCrimeWitnessFaction reports any faction, white otherwise.
        if (FactionMgr.instance.findCrimeWitnessFaction() != FactionMgr.FactionId.NONE)
        {
            return colCrime;
        }
        return Color.white;
    }

    protected void getLastTickToggleEventInfo(out int tick, out bool wasLockEvent)
    {
        int tickLockHour = MyGameMgr.getInstance().getLastTickAtHour(hourLocked);
        int tickUnlockHour = MyGameMgr.getInstance().getLastTickAtHour(hourUnlocked);
        // Picks whichever hour occurred more recently; a tie counts as an unlock.
        if (tickLockHour > tickUnlockHour)
        {
            tick = tickLockHour;
            wasLockEvent = true;
        }
        else
        {
            tick = tickUnlockHour;
            wasLockEvent = false;
        }
    }

    public bool isLocked()
    {
        // Every other level, including Hidden and Impossible, counts as locked.
        if (lockLevel == LockLevel.Unlocked)
        {
            return false;
        }
        return true;
    }

    public string getDesc()
    {
        if (lockLevel == LockLevel.Unlocked)
        {
            return "Unlocked";
        }
        // Very_Hard gives "Locked (Very Hard)".
        return "Locked (" + lockLevel.ToString().Replace("_", " ") + ")";
    }

    void onLook()
    {
        if(lockLevel == LockLevel.Hidden)
        {
            lockLevel = LockLevel.Unlocked;
            MyGameMgr.getInstance().showMessage("You found a hidden door.");
        }

    }

    protected void restoreData()
    {
        DataTable data = getDataTable();
        // Stored as an int. A missing key keeps the current level, and lastTick defaults to 0.
        lockLevel = (LockLevel)data.getInt(PROP_LOCK_LEVEL, (int)lockLevel);
        lastTick = data.getInt(PROP_LAST_TICKED, 0);
    }

    public override void onSceneChange()
    {
        if (resetOnSceneChange)
        {
            lockLevel = defaultLockLevel;
        }
    }

    public override void onGameSave()
    {
        DataTable data = getDataTable();
        data.setInt(PROP_LOCK_LEVEL, (int)lockLevel);
        data.setInt(PROP_LAST_TICKED, lastTick);
    }

    public override void onGameTick()
    {
        // The tick is recorded on every call. The schedule toggles only on an exact hour match,
        // and refreshes the look icon if this object is targeted.
        lastTick = MyGameMgr.gameTick;

        if (hourLocked != 0 && hourUnlocked != 0)
        {
            if (MyGameMgr.getInstance().isExactGameHour(hourLocked))
            {
                lockLevel = defaultLockLevel;
                if(SwipeLook.instance.isLookTarget(gameObject))
                {
                    SwipeLook.instance.updateLookIcon();
                }
            }
            else if (MyGameMgr.getInstance().isExactGameHour(hourUnlocked))
            {
                lockLevel = LockLevel.Unlocked;
                if (SwipeLook.instance.isLookTarget(gameObject))
                {
                    SwipeLook.instance.updateLookIcon();
                }
            }
        }
    }
    
    public ItemInstance findLockpick(GameActor actor)
    {
        ItemInstance item = null;
        // The lockpick is looked up by a fixed item id; the result is null if the actor has none.
        item = actor.inventory.findItembyId("I714");
        return item;
    }

    public void startLockpick()
    {
        ItemInstance item = findLockpick(PlayerInterface.instance.currentActor);
        if(item == null)
        {
            if(Util.isValid(keyItemId))
            {
                MyGameMgr.getInstance().showMessage("You need a lockpick or a key.");
            }
            else
            {
                MyGameMgr.getInstance().showMessage("You need a lockpick.");
            }            
            return;
        }

        currentLock = this;
        // Prepares the talent level named by the pick's item definition and plays the Use action;
        // the lock itself opens later, in onLockpickRelease.
        PlayerInterface.instance.currentActor.prepareTalentActivation(
            TalentDefMgr.getTalentDef(item.def.talentId).talentLevels[item.def.talentLevel],
            item.def.id);

        PlayerInterface.instance.currentActor.gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.Use);
        SoundPoolMgr.instance.playClip(gameObject, MyGameMgr.getInstance().clipLockpick);


        // Picking in view of a witnessing faction lowers the player's rating with that faction by
        // 60 and shows a message; the pick still goes ahead.
        FactionMgr.FactionId finoc = FactionMgr.instance.findCrimeWitnessFaction();
        if (finoc != FactionMgr.FactionId.NONE)
        {
            FactionMgr.instance.modifyFactionRating(FactionMgr.FactionId.PLAYER, finoc, -60);
            MyGameMgr.getInstance().showMessage("You were caught!");
        }
        
    }

    /// <summary>
    /// The lockpick talent's release (at the end of the Use action): the lock being picked opens and
    /// the pick is used up. Impossible locks never get this far (see tryActivate).
    /// </summary>
    public void onLockpickRelease(GameActor actor)
    {
        currentLock = null;
        lockLevel = LockLevel.Unlocked;
        // The lockpick is looked up again at release time and that instance is consumed.
        actor.inventory.consumeItemInstance(findLockpick(actor));
        if (SwipeLook.instance.isLookTarget(gameObject))
        {
            SwipeLook.instance.updateLookIcon();
        }
    }

    /// <summary>
    /// Returns true only when the object has no KeyLock or it is unlocked. A carried key unlocks
    /// the lock, is consumed if consumeKey is set, and still returns false, so the caller needs
    /// another activation. Otherwise a lock that is not Impossible starts a lockpick. An Impossible
    /// one shows, in order of preference, the key message, msgImpossible, or the default sealed
    /// text.
    /// </summary>
    public static bool tryActivate(GameObject obj)
    {
        KeyLock lLock = obj.GetComponent<KeyLock>();

        if (lLock != null && lLock.isLocked())
        {
            if(Util.isValid(lLock.keyItemId))
            {
                ItemInstance item = PlayerInterface.instance.currentActor.inventory.findItembyId(lLock.keyItemId);
                if(item != null)
                {
                    GameEventLog.instance.onGameEvent("[Key unlock]\n " + ItemDefMgr.getItemDef(lLock.keyItemId).name, item.getGuiIconTexture());
                    lLock.lockLevel = LockLevel.Unlocked;

                    if (lLock.consumeKey)
                    {
                        PlayerInterface.instance.currentActor.inventory.consumeItemInstance(item);
                    }

                    return false;
                }
            }
            if (lLock.lockLevel != LockLevel.Impossible)
            {
                lLock.startLockpick();
            }
            else if (Util.isValid(lLock.keyItemId))
            {
                MyGameMgr.getInstance().showMessage("You need a key.");
            }
            else if (Util.isValid(lLock.msgImpossible))
            {
                MyGameMgr.getInstance().showMessage(lLock.msgImpossible);
            }
            else
            {
                MyGameMgr.getInstance().showMessage("The door is sealed.");
            }
            return false;
        }
        return true;
    }



}
