/*
 * Runs a respawning pool of NPCs inside an area. Each game tick near the player, `onGameTick`
 * drops records whose actors no longer exist. It then calls `checkSpawn`, which creates a new
 * actor through `createSpawn` when conditions pass, the pool is below `maxActiveSpawns` and the
 * interval has elapsed. `createSpawn` records each actor's ID and prefab index in `listSpawnInfo`.
 * `onGameSave` writes those records to the data table, and `Awake` reads them back to recreate the
 * same actors on load.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnArea : GameBehaviourPersistent
{
    /// <summary>
    /// When true, `onGameTick` skips the player-distance check, so every area keeps spawning
    /// regardless of range.
    /// </summary>
    public static bool alwaysSpawn = false;

    protected static string PROP_SPAWN_COUNT = "SpawnCount";

    public Transform[] tSpawnPositions;
    public GameObject[] spawns;
    public float activeRange = 50; //range at which spawn areas update to check if its time to respawn.
    public int maxActiveSpawns = 1;
    public float spawnIntervalSeconds = 60; //duration between spawns, after a full spawn date has been reached.
    public ConditionDef[] spawnConditions;
    public ActorState.StateId startingStateId = ActorState.StateId.GUARD;
    public ActorState.StateId defaultStateId = ActorState.StateId.GUARD;
    public BasicStateData[] basicStateData;

    /// <summary>
    /// Built in `Awake` from the non-null entries of `spawnConditions`; `checkSpawn` will not spawn
    /// unless all of it is met.
    /// </summary>
    protected ConditionalDataDef condDataDef;
    /// <summary>
    /// One entry per actor this area created, holding its ID and prefab index; entries for
    /// destroyed actors remain until the next in-range tick prunes them.
    /// </summary>
    protected List<SpawnInfo> listSpawnInfo = new List<SpawnInfo>();
    /// <summary>
    /// Scratch list reused each tick so dead entries can be removed after enumeration, since
    /// removing from `listSpawnInfo` inside its own foreach would throw.
    /// </summary>
    protected List<SpawnInfo> listRemove = new List<SpawnInfo>();
    protected float timeLastFullSpawn; //internal time of when maxActiveSpawns was reached.

    private void Awake()
    {
        GameMgr.registerGameBehaviour(this);

        condDataDef = new ConditionalDataDef();
        for (int i = 0; i < spawnConditions.Length; i++)
        {
            if (spawnConditions[i] != null)
            {
                condDataDef.addCondition(spawnConditions[i]);
            }
        }

        if (MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY)
        {
            // Saved spawns are restored only in PLAY state; records are read from keys 0..count-1
            // as written by `onGameSave`.
            DataTable dt = getDataTable();
            //load previous spawns
            int count = dt.getInt(PROP_SPAWN_COUNT, 0);
            for (int i = 0; i < count; i++)
            {
                string id = dt.getString(getBaseDataId(i, "id"));
                int index = dt.getInt(getBaseDataId(i, "index"), 0);
                createSpawn(id, index);
            }
        }

        // Starting far in the past lets the first eligible tick spawn at once instead of waiting
        // `spawnIntervalSeconds`.
        timeLastFullSpawn = -9999;
    }

    public override void onGameInit(InitLevel initLevel) { }

    public override void onGameSave()
    {
        DataTable dt = getDataTable();
        // `count` only advances for actors that still exist, so the saved keys stay contiguous
        // even when some spawns have died, matching the 0..count-1 loop in `Awake`.
        int count = 0;
        foreach (SpawnInfo info in listSpawnInfo)
        {
            if (GameMgr.findPersistentById(info.id) != null)
            {
                dt.setString(getBaseDataId(count, "id"), info.id);
                dt.setInt(getBaseDataId(count, "index"), info.spawnIndex);
                count++;
            }
        }
        dt.setInt(PROP_SPAWN_COUNT, count);
    }

    protected void checkSpawn()
    {
        //spawn positions must be configured.
        //not enough spawns,so dont even attempt
        if (tSpawnPositions.Length < 1 && GetComponent<Collider>() == null)
        {
            return;
        }

        if (!condDataDef.isConditionsMet())
        {
            return;
        }

        //spawn count has reached limit
        if (getActiveSpawnCount() >= maxActiveSpawns)
        {
            // This is refreshed on every tick while the pool is full, so the interval is measured
            // from the last tick the pool was full, not from the last spawn. For example, if the
            // pool stays full until t=100 with a 60 s interval, the next spawn happens at t=160 or
            // later.
            timeLastFullSpawn = Time.time;
            return;
        }


        if (Time.time - timeLastFullSpawn < spawnIntervalSeconds)
        {
            return;
        }

        // If `spawns` is empty, `Random.Range(0, 0)` yields 0, and `createSpawn` then rejects that
        // index with a printed message.
        createSpawn(null, Random.Range(0, spawns.Length));
    }

    protected int getActiveSpawnCount()
    {
        int retval = 0;
        foreach (SpawnInfo info in listSpawnInfo)
        {
            // Counts only records whose actor is still registered, so stale entries not yet pruned
            // do not block new spawns.
            if (GameMgr.findPersistentById(info.id) != null)
            {
                retval++;
            }
        }

        return retval;
    }

    public void createSpawn(string id, int index)
    {
        // Rejects indexes past the array end, which covers saved indexes that no longer match a
        // shortened prefab list.
        if (index >= spawns.Length)
        {
            print("create spawn failed, index does not exist: " + index);
            return;
        }
        if (spawns[index] == null)
        {
            print("create spawn failed, prefab does not exist: " + index);
            return;
        }

        GameObject spawn = (GameObject)Instantiate(spawns[index], transform.position, transform.rotation);
        spawn.transform.position = generateSpawnPosition();
        spawn.name = spawns[index].name;
        GameActorNpc actor = spawn.GetComponent<GameActorNpc>();
        // ID priority: a saved ID restores the same identity on load, a unique NPC gets its fixed
        // unique ID, and anything else gets a random one.
        if (id != null)
        {
            actor.ID = id;
        }
        else if (NpcDefMgr.getNpcDef(actor.npcId).isUnique)
        {
            actor.ID = actor.getUniqueNpcId();
        }
        else
        {
            actor.ID = actor.createRandomID();
        }
        ActorStateMgr osm = spawn.GetComponent<ActorStateMgr>();
        osm.defaultStateId = defaultStateId;
        osm.setCurrentStateId(startingStateId);
        osm.basicStateData = basicStateData;
        // New actors are turned to face the player's current actor.
        actor.transform.rotation = actor.getLookRotation(PlayerInterface.instance.currentActor);

        SpawnInfo info = new SpawnInfo();
        info.id = actor.ID;
        info.spawnIndex = index;
        listSpawnInfo.Add(info);
    }

    protected Vector3 generateSpawnPosition()
    {
        //    use the tSpawnPosition
        if (tSpawnPositions != null && tSpawnPositions.Length > 0)
        {
            List<int> unusedPositions = new List<int>();
            for (int i = 0; i < tSpawnPositions.Length; i++)
            {
                // A point counts as occupied when any collider on the actor layer lies within 1
                // unit of it.
                Collider[] overlap = Physics.OverlapSphere(tSpawnPositions[i].position, 1, MyGameMgr.layerMaskActor);
                if (overlap.Length < 1)
                {

                    unusedPositions.Add(i);
                }
            }

            if (unusedPositions.Count > 0)
            {
                // Picks uniformly among free points. For example, if points 0, 2 and 3 are free,
                // `Range(0, 3)` picks one of those three.
                int index = Random.Range(0, unusedPositions.Count);
                return tSpawnPositions[unusedPositions[index]].position;
            }
        }
        //generate a random position within the bounds
        if (GetComponent<Collider>() == null)
        {
            // Every spawn point is occupied (or none exist) and there is no collider to sample, so
            // the area's own position is used.
            return transform.position;
        }
        Vector3 pos = Vector3.zero;
        bool foundValidPos = false;
        float worldHeight = 0;
        int maxAttempts = 8;
        // Up to 8 random points in the collider bounds are tried; a point is accepted only when
        // the ground found below it is on the world layer.
        for (int i = 0; i < maxAttempts; i++)
        {
            pos = GameUtil.getRandomPosInBounds(GetComponent<Collider>().bounds);

            int foundLayer;
            if (MyGameMgr.getInstance().getWorldHeight(GetComponent<Collider>().bounds.size.y, pos, 200, MyGameMgr.layerMaskWorldWithDefault, out worldHeight, out foundLayer))
            {
                if (foundLayer == MyGameMgr.LAYER_WORLD)
                {
                    // Lifted 0.05 above the found ground height.
                    pos.y = worldHeight + 0.05f;
                    foundValidPos = true;
                    break;
                }
            }
            else
            {
                print("cant find world height");
                Debug.DrawRay(pos, -Vector3.up, Color.yellow, 5);
            }
        }

        if (foundValidPos == false)
        {
            // After 8 failed samples, falls back to the area's origin.
            return transform.position;
        }

        return pos;
    }


    public override void onGameTick()
    {
        // Areas farther than `activeRange` from the player do nothing this tick, including
        // pruning, unless `alwaysSpawn` is set.
        if (Vector3.Distance(transform.position, PlayerInterface.instance.currentActor.myTransform.position) > activeRange && !SpawnArea.alwaysSpawn)
        {
            return;
        }

        //remove any dead spawns if spawn area is active
        listRemove.Clear();
        foreach (SpawnInfo info in listSpawnInfo)
        {
            if (GameMgr.findPersistentById(info.id) == null)
            {
                listRemove.Add(info);
            }
        }
        foreach (SpawnInfo info in listRemove)
        {
            listSpawnInfo.Remove(info);
        }
        listRemove.Clear();

        //handle spawns
        checkSpawn();
    }

    protected string getBaseDataId(int index, string suffix)
    {
        // Builds save keys per record; for example, index 2 with suffix "id" gives "Spawn.2.id".
        return "Spawn." + index + "." + suffix;
    }

    public override void onSceneChange()
    {
        DataTable dt = getDataTable();
        // Saved spawn records are discarded and not carried into the next scene.
        dt.persistent = false;
        dt.clear();
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, activeRange);
    }
}
