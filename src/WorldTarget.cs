/*
 * Tracks hits on a world object. onHit filters by damage type, records the hit, tells each
 * registered WorldTargetListener, spawns a pooled hit effect and counts down hitsToDestroy.
 * Reaching zero, or calling forceDestroy, deactivates the object, spawns the destroy effect and
 * notifies listeners. The destroyed flag, position and rotation go into the object's data table on
 * save: the flag is read back in Awake during play, and the pose plus listener restore callbacks
 * come at init level THREE. WorldTargetHitInfo holds one recorded hit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WorldTargetHitInfo
{
    public Vector3 pos;
    public GameEventMgr.DamageType damageType;

    public WorldTargetHitInfo(Vector3 pos, GameEventMgr.DamageType damageType)
    {
        this.pos = pos;
        this.damageType = damageType;
    }
}

public class WorldTarget : GameBehaviourPersistent
{
    public static string PROP_DESTROYED = "Destroy";
    public static string PROP_POS = "Pos";
    public static string PROP_ANGLES = "Angles";

    /// <summary>
    /// When set, onSceneChange clears the persistent flag on the data table.
    /// </summary>
    public bool resetOnSceneChange = true;
    public bool restorePositionAndRotation = true;
    
    /// <summary>
    /// Hits left before destruction; zero or less means neither hits nor forceDestroy can destroy
    /// it. Example: 3 destroys on the third accepted hit.
    /// </summary>
    public int hitsToDestroy = -1;
    public bool sendMsg;
    /// <summary>
    /// An empty array accepts every damage type; otherwise a hit counts only if its type is listed.
    /// </summary>
    public GameEventMgr.DamageType[] damageTypesRequired;

    public GameObject prefabEffectHit;
    public GameObject prefabEffectDestroy;

    /// <summary>
    /// Accepted hits in order; only reset clears it, and getHits hands out this list itself.
    /// </summary>
    protected List<WorldTargetHitInfo> listHits = new List<WorldTargetHitInfo>();

    protected List<WorldTargetListener> listeners = new List<WorldTargetListener>();

    protected bool isDestroyed;

    //======================================================

    void Awake()
    {
        GameMgr.registerGameBehaviour(this);

        // Destruction is checked in Awake, so a target already destroyed disappears at once. The
        // listeners on its object would not wake once it is off, so they are registered here and
        // still hear the restore.
        if (MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY)
        {
            // canDestroy is checked first, so a target with hitsToDestroy at zero or less never
            // starts hidden, even if a destroyed flag was saved.
            DataTable dataTable = getDataTable();

            if (canDestroy() && dataTable.getBool(PROP_DESTROYED, false))
            {
                foreach (WorldTargetListener listener in gameObject.GetComponents<WorldTargetListener>())
                    addListener(listener);
                GameUtil.setActiveState(this.gameObject, false);
                isDestroyed = true;
            }
        }
    }

    //------------------------------------------------------

    public void addListener(WorldTargetListener listener)
    {
        // Duplicates are ignored, so a listener added both by its own Awake and by this Awake is
        // notified once.
        if (!listeners.Contains(listener))
            listeners.Add(listener);
    }

    //------------------------------------------------------

    public bool canDestroy()
    {
        // This turns false once the count reaches zero, so a destroyed target is not destroyed or
        // announced again.
        if (hitsToDestroy > 0)
            return true;

        return false;
    }

    //------------------------------------------------------

    public bool hasBeenDestroyed()
    {
        return isDestroyed;
    }

    //======================================================

    public override void onGameInit(InitLevel initLevel)
    {
        if (initLevel == InitLevel.THREE)
        {
            restoreData();
        }
    }

    //------------------------------------------------------

    protected void restoreData()
    {
        if (!hasDataTable())
            return;

        DataTable dataTable = getDataTable();

        // storeData always writes position and angles together, so checking PROP_POS covers both.
        if(restorePositionAndRotation && dataTable.hasKey(PROP_POS))
        {
            Vector3 pos = dataTable.getVector3(PROP_POS);
            Vector3 angles = dataTable.getVector3(PROP_ANGLES);

            transform.position = pos;
            transform.rotation = Quaternion.Euler(angles);
        }

        // Listeners hear every restore, destroyed or not; each can check hasBeenDestroyed.
        foreach (WorldTargetListener target in listeners)
        {
            target.onWorldTargetRestore();
        }
    }

    //------------------------------------------------------

    public override void onGameSave()
    {
        storeData();
    }

    //------------------------------------------------------

    public void storeData()
    {
        if (!hasDataTable())
            return;

        DataTable dataTable = getDataTable();

        // Clearing first leaves exactly the three current keys in the table.
        dataTable.clear();

        dataTable.setBool(PROP_DESTROYED, isDestroyed);
        dataTable.setVector3(PROP_POS, transform.position);
        dataTable.setVector3(PROP_ANGLES, transform.rotation.eulerAngles);
    }

    //======================================================

    public void reset()
    {
        listHits.Clear();
    }

    //------------------------------------------------------

    public void onHit(Vector3 pos, GameEventMgr.DamageType damageType)
    {
        bool flag = false;

        if(damageTypesRequired.Length > 0)
        {
            for(int i=0; i<damageTypesRequired.Length; ++i)
            {
                if (damageType == damageTypesRequired[i])
                {
                    flag = true;
                    break;
                }
            }
        }
        else
            flag = true;

        if(!flag)
        {
            return;
        }

        // The hit is recorded and announced before the count drops, so on the destroying hit
        // onWorldTargetHit runs before onWorldTargetDestroy.
        listHits.Add(new WorldTargetHitInfo(pos, damageType));

        foreach (WorldTargetListener target in listeners)
        {
            target.onWorldTargetHit();
        }

        if(prefabEffectHit != null)
        {
            GameObject gameObj = ObjectPoolMgr.instance.retrieveAutoObject(prefabEffectHit);
            // The hit effect is placed at the collider's bounds centre, not at the hit position.
            gameObj.transform.position = GetComponent<Collider>().bounds.center;

            ObjectPoolMgr.instance.returnObject(gameObj, 2f, 0.3f);
        }

        if (canDestroy())
        {
            hitsToDestroy--;

            if (hitsToDestroy == 0)
            {
                notifyDestroyed(pos, damageType);
            }
        }
    }

    //------------------------------------------------------

    public void forceDestroy(Vector3 pos, GameEventMgr.DamageType damageType)
    {
        if(canDestroy())
        {
            // Zeroing the count also makes canDestroy false from now on.
            hitsToDestroy = 0;

            notifyDestroyed(pos, damageType);
        }
    }

    //------------------------------------------------------

    protected void notifyDestroyed(Vector3 pos, GameEventMgr.DamageType damageType)
    {
        // The flag is set before deactivation and notification, so listeners calling
        // hasBeenDestroyed see true.
        isDestroyed = true;

        GameUtil.setActiveState(this.gameObject, false);

        if (prefabEffectDestroy != null)
        {
            GameObject gameObj = ObjectPoolMgr.instance.retrieveAutoObject(prefabEffectDestroy);
            gameObj.transform.position = pos;

            ObjectPoolMgr.instance.returnObject(gameObj, 2f, 0.3f);

            // Only when a destroy effect exists, non-kinematic rigidbodies within 3 units of the
            // hit are woken so they resume simulating.
            Collider[] cols = Physics.OverlapSphere(pos, 3f);

            for(int i=0; i<cols.Length; ++i)
            {
                Rigidbody rb = cols[i].GetComponent<Rigidbody>();

                if (rb != null && !rb.isKinematic)
                    rb.WakeUp();
            }
        }

        foreach (WorldTargetListener target in listeners)
        {
            target.onWorldTargetDestroy();
        }
    }

    //======================================================

    public Vector3 getLastHitPos()
    {
        // Returns Vector3.zero when no hit has been recorded.
        if (listHits.Count > 0 )
            return listHits[listHits.Count-1].pos;

        return Vector3.zero;
    }

    //------------------------------------------------------

    public int getHitCount()
    {
        return listHits.Count;
    }

    public List<WorldTargetHitInfo> getHits()
    {
        return listHits;
    }

    //======================================================

    public override void onSceneChange()
    {
        if(resetOnSceneChange && getDataTable() != null)
        {
            getDataTable().persistent = false;
        }
    }
}
