/*
 * Carries zone settings between scenes through the shared game manager data table. storeZoneData
 * writes a string per ZoneTag plus the return scene and object before a scene change, and the
 * configZoneData overloads read a tag back to choose an NPC prefab or a loot id.
 * configZoneReturnData turns the stored return point into a connection's destination, and
 * GameBehaviourPersistent.ID_PREFIX is set or cleared along the way.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ZoneData
{
    public enum ZoneTag
    {
        NONE = 0,
        NPC1,
        NPC2,
        NPC3,
        NPC4,
        NPC5,
        NPC6,
        NPC7,
        NPC8,
        LOOT1,
        LOOT2,
        LOOT3,
        LOOT4,
        LOOT5,
        LOOT6,
        LOOT7,
        LOOT8,
    };

    public static string PROP_WORLD_RETURN_SCENE = "WorldReturnScene";
    public static string PROP_WORLD_RETURN_OBJECT = "WorldReturnObject";

    public ZoneTag zoneTag;
    public string data;

    //======================================================

    public static void storeZoneData(Transform tReturn, bool forceTemplateData, ZoneData[] zoneData)
    {
        DataTable dataTable = GameDataMgr.dataMgr.getDataTable(MyGameMgr.GAME_MGR_TABLE, true);

        // Every tag from NPC1 to LOOT8 is blanked first, so tags not listed in zoneData read as
        // empty; the loop relies on these being consecutive enum values.
        for (ZoneTag i = ZoneTag.NPC1; i <= ZoneTag.LOOT8; ++i)
        {
            dataTable.setString(i.ToString(), string.Empty);
        }

        bool hasData = false;

        // forceTemplateData stores the return point and prefix even when zoneData is empty.
        if (forceTemplateData)
            hasData = true;

        if (zoneData != null && zoneData.Length > 0)
            hasData = true;

        if (hasData)
        {
            for (int i = 0; i < zoneData.Length; ++i)
            {
                dataTable.setString(zoneData[i].zoneTag.ToString(), zoneData[i].data);
            }

            dataTable.setString(PROP_WORLD_RETURN_SCENE, Application.loadedLevelName);
            dataTable.setString(PROP_WORLD_RETURN_OBJECT, tReturn.name);

            // Example: scene Forest with the return transform at (1.23, 0, 4.56) gives the prefix
            // "Forest_(1.2, 0.0, 4.6)".
            GameBehaviourPersistent.ID_PREFIX = Application.loadedLevelName + "_" + tReturn.position.ToString("F1");
        }
        else
            GameBehaviourPersistent.ID_PREFIX = string.Empty;
    }

    //------------------------------------------------------

    public static void configZoneData(SpawnNpc spawnNpc)
    {
        if (spawnNpc.zoneData == ZoneTag.NONE)
            return;

        DataTable dataTable = GameDataMgr.dataMgr.getDataTable(MyGameMgr.GAME_MGR_TABLE, true);

        string dataString = dataTable.getString(spawnNpc.zoneData.ToString());

        // A non-empty value is loaded from the npcs resources folder as the only spawn; an empty
        // one leaves the spawner with no spawns.
        if (Util.isValid(dataString))
        {
            spawnNpc.spawns = new GameObject[1];
            spawnNpc.spawns[0] = Resources.Load("npcs/" + dataString) as GameObject;
        }
        else
        {
            spawnNpc.spawns = new GameObject[0];
        }
    }

    //------------------------------------------------------

    public static void configZoneData(LootChestAuto lca)
    {
        if (lca.zoneData == ZoneTag.NONE)
            return;

        DataTable dataTable = GameDataMgr.dataMgr.getDataTable(MyGameMgr.GAME_MGR_TABLE, true);

        string dataString = dataTable.getString(lca.zoneData.ToString());

        // An empty value keeps the chest's own lootId.
        if (Util.isValid(dataString))
        {
            lca.lootId = dataString;
        }
    }

    //------------------------------------------------------

    public static void configZoneReturnData(ZoneConnection zoneConnection)
    {
        DataTable dataTable = GameDataMgr.dataMgr.getDataTable(MyGameMgr.GAME_MGR_TABLE, true);

        zoneConnection.targetSceneName = dataTable.getString(PROP_WORLD_RETURN_SCENE);
        zoneConnection.targetObjectName = dataTable.getString(PROP_WORLD_RETURN_OBJECT);

        // The prefix is cleared on the way back, so objects in the return scene get IDs without
        // it.
        GameBehaviourPersistent.ID_PREFIX = string.Empty;
    }

}
