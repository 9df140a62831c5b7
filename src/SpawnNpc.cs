/*
 * Manages a single NPC tied to this spawner's position, with optional respawn delays and an active
 * time window. `Awake` either recreates the saved NPC by ID or tries a fresh spawn. Each tick, a
 * spawned NPC that is outside its time window and beyond 15 units from the player is sent into the
 * exit-world state. With nothing spawned, the tick calls `checkSpawn` during the window.
 * `tickSpawned` holds the last tick the NPC existed, and `checkSpawn` uses it to gate respawns by
 * `respawnTicks`.
 */
using UnityEngine;

public class SpawnNpc : GameBehaviourPersistent
{
    protected static string PROP_TICK_SPAWNED = "TickSpawned";
    protected static string PROP_SPAWN_ID = "SpawnID";
    protected static string PROP_PREFAB_INDEX = "PrefabIndex";

    public ZoneData.ZoneTag zoneData;
    public GameObject[] spawns;
    public bool isScriptTriggeredOnly = false;
    public ConditionDef[] spawnConditions;
    public bool isGlobalNpc = false;
    /// <summary>
    /// Ticks to wait before respawning after the NPC was last present; -1 means no tick-based
    /// respawn.
    /// </summary>
    public int respawnTicks = -1;
    public ActorState.StateId startingStateId = ActorState.StateId.GUARD;
    public ActorState.StateId defaultStateId = ActorState.StateId.GUARD;

    public TimeWindow timeWindow;
    public BasicStateData[] basicStateData;

    protected ConditionalDataDef condDataDef;
    /// <summary>
    /// -1 means this spawner has never had a spawned NPC.
    /// </summary>
    protected int tickSpawned;
    protected SpawnInfo spawnInfo = new SpawnInfo();
    protected int scratchInt;

    /// <summary>
    /// True while `spawnInfo` holds an actor reference; `createSpawn` sets it.
    /// </summary>
    protected bool isSpawned
    {
        get
        {
            if (spawnInfo.npc != null)
            {
                return true;
            }

            return false;
        }
    }

    void Awake()
    {
        // Without a game manager nothing is registered or loaded, and `condDataDef` stays unset.
        if (GameMgr.instance == null)
        {
            return;
        }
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
            ZoneData.configZoneData(this);

            hasDataTable();

            DataTable dt = getDataTable();
            string spawnID = dt.getString(PROP_SPAWN_ID, string.Empty);
            tickSpawned = dt.getInt(PROP_TICK_SPAWNED, -1);

            // A saved ID restores the same NPC; otherwise a normal, non-script spawn attempt is
            // made immediately.
            if (Util.isValid(spawnID))
            {
                int index = dt.getInt(PROP_PREFAB_INDEX, 0);
                createSpawn(spawnID, index);
            }
            else
            {
                checkSpawn(false);
            }
        }
    }

    public override void onGameTick()
    {
        //update spawn to despawn
        if (isSpawned)
        {
            // Kept current every tick while the NPC exists, so after it disappears the respawn
            // delay is counted from the last tick it was present.
            tickSpawned = MyGameMgr.gameTick;
            // Despawning waits until the window closes and the player is more than 15 units away.
            // The EXIT_WORLD check stops it from being re-issued on later ticks.
            if (timeWindow.isActive() == false
                && spawnInfo.npc.isInRangePosition(PlayerInterface.instance.currentActor.myTransform.position, 15f) == false
                && spawnInfo.npc.getStateMgr().defaultStateId != ActorState.StateId.EXIT_WORLD)
            {
                ActorStateDataPos exitStateData = new ActorStateDataPos();
                exitStateData.pos1 = transform.position;
                // The NPC walks to the window's exit transform when one is set, otherwise back to
                // the spawner.
                if (timeWindow.tExit != null)
                {
                    exitStateData.pos1 = timeWindow.tExit.position;
                }
                spawnInfo.npc.getStateMgr().setStateData(ActorState.StateId.EXIT_WORLD, exitStateData);
                spawnInfo.npc.getStateMgr().defaultStateId = ActorState.StateId.EXIT_WORLD;
                spawnInfo.npc.getStateMgr().readyState(ActorState.StateId.EXIT_WORLD);
            }
        }
        else if (timeWindow.isActive() == true)
        {
            //non spawn, check windows for spawn
            checkSpawn(false);
        }
    }

    public override void onGameSave()
    {
        DataTable dt = getDataTable();
        //has id
        if (GameMgr.findPersistentById(spawnInfo.id) != null)
        {
            dt.setString(PROP_SPAWN_ID, spawnInfo.id);
            dt.setInt(PROP_PREFAB_INDEX, spawnInfo.spawnIndex);
        }
        else
        {
            dt.setString(PROP_SPAWN_ID, string.Empty);
            dt.setInt(PROP_PREFAB_INDEX, 0);
        }
        dt.setInt(PROP_TICK_SPAWNED, tickSpawned);
    }

    public void checkSpawn(bool isScriptTrigger)
    {
        if (isSpawned)
        {
            //already spawned
            return;
        }

        // Script triggers bypass both the script-only flag and the spawn conditions, but not the
        // respawn or time-window checks below.
        if (isScriptTriggeredOnly && isScriptTrigger == false)
        {
            return;
        }

        if (condDataDef.isConditionsMet() == false
            && isScriptTrigger == false)
        {
            return;
        }

        //has tick
        if (tickSpawned > -1)
        {
            if (respawnTicks > -1)
            {
                //has a respawn tick. respawn instantly
                if (MyGameMgr.gameTick < tickSpawned + respawnTicks)
                {
                    return;
                }
            }
            else {
                //NON Repawn.  no respawn window. cant respawn
                if (timeWindow.startHour == 0 && timeWindow.endHour == 0)
                {
                    return;
                }
            }
        }

        if (timeWindow.isActive() == false)
        {
            return;
        }

        createSpawn(null, Random.Range(0, spawns.Length));
    }

    public void createSpawn(string id, int index)
    {
        if (index >= spawns.Length)
        {
            return;
        }
        if (spawns[index] == null)
        {
            return;
        }

        GameObject spawn = (GameObject)Instantiate(spawns[index], transform.position, transform.rotation);
        spawn.transform.position = transform.position;
        spawn.transform.rotation = transform.rotation;
        spawn.name = spawns[index].name;
        GameActorNpc actor = spawn.GetComponent<GameActorNpc>();
        actor.isGlobalNpc = isGlobalNpc;
        if (id != null)
        {
            actor.ID = id;
        }
        else if (NpcDefMgr.getNpcDef(actor.npcId).isUnique)
        {
            actor.ID = actor.getUniqueNpcId();
        }
        else if (isGlobalNpc)
        {
            // Global NPCs get an ID derived from this spawner's own ID, so the same spawner always
            // produces the same ID.
            actor.ID = "NpcGlobal_" + ID;
        }
        else
        {
            actor.ID = actor.createRandomID();
        }

        //spawn initializer
        SpawnInitializer init = GetComponent<SpawnInitializer>();
        if (init != null)
        {
            init.onSpawn(actor);
        }

        ActorStateMgr osm = spawn.GetComponent<ActorStateMgr>();
        osm.defaultStateId = defaultStateId;
        osm.basicStateData = basicStateData;
        osm.setCurrentStateId(startingStateId);

        spawnInfo.npc = actor;
        spawnInfo.id = actor.ID;
        spawnInfo.spawnIndex = index;
    }

    public GameActor getSpawnedActor()
    {
        if (spawnInfo != null && spawnInfo.npc != null)
        {
            return spawnInfo.npc;
        }
        return null;
    }

    public override void onSceneChange()
    {
        DataTable dt = getDataTable();
        // Global NPC spawners keep their table across scenes; all others are cleared.
        dt.persistent = isGlobalNpc;
        if (isGlobalNpc == false)
        {
            dt.clear();
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(transform.position, 0.5f);
        Gizmos.DrawRay(transform.position, transform.forward);
    }
}
