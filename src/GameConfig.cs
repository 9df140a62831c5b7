/*
 * Keeps static game settings and a fixed scene table, and runs new-game setup, game loading and
 * save summaries. The static constructor fills a name-keyed table of SceneInfo records, each with
 * a numeric id and a display name; lookups go by name through the dictionary or by id through a
 * linear scan. createNewGame resets the data managers and places the player at the intro spawn or,
 * with enableDebug set, at the debug spawn with seeded quests and items, then autosaves.
 * getSaveGameDesc joins name, tick, level and scene id with underscores, and the extract methods
 * read those fields back by position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class GameConfig {

	/// <summary>
	/// Decides in createNewGame between the debug start, with its scene, position, facing, quests
	/// and items, and the normal intro start.
	/// </summary>
	public static bool enableDebug = false;
	/// <summary>
	/// Static field initializers run before the static constructor body, so INTRO_SCENE already
	/// holds its value when it is used as the first table key.
	/// </summary>
	public static string INTRO_SCENE = "Intro";
	public static Vector3 INTRO_START_POS = new Vector3(-28.2f, -41.87f, -25.8f);
	public static float INTRO_START_FACING = 80.0f;

	public static string DEBUG_GAME_START_SCENE = "aralon_continent";
	public static Vector3 DEBUG_GAME_START_POS = new Vector3(-749.5f, 7.71f, 178.5f);
	public static float DEBUG_GAME_START_FACING = 132f;
	public static int DEBUG_GAME_START_LEVEL = 30;
	public static string DEBUG_GAME_CLASS_ID = "Warrior";
	public static string DEBUG_GAME_MODEL_NAME = "humanMale";
	/// <summary>
	/// Set together by setLinkTarget and reset by clearLinkTarget; the name is null before any link
	/// is set but an empty string after clearing.
	/// </summary>
	public static bool linkToTarget = false;
	public static string linkTargetName = null;
	/// <summary>
	/// Applied in createNewGame in array order: each entry's quest is added, its activeSteps are
	/// added to the quest instance, then it is marked complete if isCompleted. Every entry's
	/// activeSteps must be non-null, since its Length is read.
	/// </summary>
	public static QuestDebug[] debugQuestData = null;
	/// <summary>
	/// Item definition names looked up through ItemDefMgr in createNewGame; a name with no
	/// definition is logged and skipped.
	/// </summary>
	public static string[] debugItems = null;
	public static int debugReputation = 350;

	/// <summary>
	/// Keyed by scene name, and Add throws on a repeated key, which would fail the static
	/// constructor. Scene ids must also stay unique, because saves store only the id and
	/// getSceneInfo(int) returns the first match. Ids are not contiguous; for example, 14 is
	/// followed by 20.
	/// </summary>
	protected static Dictionary<string,SceneInfo> dictSceneInfo = new Dictionary<string, SceneInfo>();
	/// <summary>
	/// Runs once, before GameConfig is first used, so every lookup sees the full table.
	/// </summary>
	static GameConfig() {
		dictSceneInfo.Add(INTRO_SCENE, new SceneInfo(1,INTRO_SCENE,"Intro",false));
		dictSceneInfo.Add("coast_cave", new SceneInfo(2,"coast_cave","Caves",true));
		dictSceneInfo.Add("aralon_continent", new SceneInfo(3,"aralon_continent","Aralon Kingdom",false));
		dictSceneInfo.Add("elf_continent", new SceneInfo(4,"elf_continent","Elven Kingdom",false));
		dictSceneInfo.Add("snow_cliffs", new SceneInfo(5,"snow_cliffs","Grimreach Isle",false));
		dictSceneInfo.Add("taryn_ridge", new SceneInfo(6,"taryn_ridge","Taryn Ridge",false));
		dictSceneInfo.Add("callaheim", new SceneInfo(7,"callaheim","Callaheim",false));
		dictSceneInfo.Add("fox_and_grapes", new SceneInfo(8,"fox_and_grapes","Fox and Grapes",true));
		dictSceneInfo.Add("plough_and_harrow", new SceneInfo(9,"plough_and_harrow","Plough and Harrow",true));
		dictSceneInfo.Add("gryffyn_arms", new SceneInfo(10,"gryffyn_arms","Gryffyn Arms",true));
		dictSceneInfo.Add("albion_inn", new SceneInfo(11,"albion_inn","Albion Inn",true));
		dictSceneInfo.Add("royal_castle", new SceneInfo(12,"royal_castle","Castle Grounds",false));
		dictSceneInfo.Add("royal_castle_interior", new SceneInfo(13,"royal_castle_interior","Royal Castle",true));
		dictSceneInfo.Add("elf_city", new SceneInfo(14,"elf_city","Elven City",true));

		dictSceneInfo.Add("taryn_shop", new SceneInfo(20,"taryn_shop","Shop",true));
		dictSceneInfo.Add("taryn_shop2", new SceneInfo(21,"taryn_shop2","Shop",true));
		dictSceneInfo.Add("taryn_magic_shop", new SceneInfo(22,"taryn_magic_shop","Shop",true));
		dictSceneInfo.Add("taryn_house1", new SceneInfo(23,"taryn_house1","House",true));
		dictSceneInfo.Add("taryn_house2", new SceneInfo(24,"taryn_house2","House",true));
		dictSceneInfo.Add("taryn_house3", new SceneInfo(25,"taryn_house3","House",true));

		dictSceneInfo.Add("tavern_room1", new SceneInfo(26,"tavern_room1","Inn Room",true));
		dictSceneInfo.Add("tavern_room2", new SceneInfo(27,"tavern_room2","Inn Room",true));
		dictSceneInfo.Add("tavern_room3", new SceneInfo(28,"tavern_room3","Inn Room",true));
		dictSceneInfo.Add("tavern_room4", new SceneInfo(29,"tavern_room4","Inn Room",true));
		dictSceneInfo.Add("tavern_room5", new SceneInfo(30,"tavern_room5","Inn Room",true));
		dictSceneInfo.Add("tavern_room6", new SceneInfo(31,"tavern_room6","Inn Room",true));

		dictSceneInfo.Add("swampHouse1", new SceneInfo(32,"swampHouse1","Swamp Hut",true));
		dictSceneInfo.Add("swampHouse2", new SceneInfo(33,"swampHouse2","Swamp Hut",true));
		dictSceneInfo.Add("swamp_cave", new SceneInfo(34,"swamp_cave","Swamp Burrows",true));
		dictSceneInfo.Add("omarin_house", new SceneInfo(35,"omarin_house","Omarin's House",true));
		dictSceneInfo.Add("renee_house", new SceneInfo(36,"renee_house","Renee's House",true));
		dictSceneInfo.Add("houseAbelTrent", new SceneInfo(37,"houseAbelTrent","Abel's House",true));

		dictSceneInfo.Add("azran_ruins", new SceneInfo(40,"azran_ruins","Azran Ruins",false));
		dictSceneInfo.Add("azran_temple", new SceneInfo(41,"azran_temple","Azran Temple",true));
		dictSceneInfo.Add("ocean_cave", new SceneInfo(42,"ocean_cave","Ruby Noose",false));

		dictSceneInfo.Add("shipHold", new SceneInfo(43,"shipHold","Ship",true));
		dictSceneInfo.Add("sewers", new SceneInfo(44,"sewers","Sewers",true));
		dictSceneInfo.Add("catacombs", new SceneInfo(45,"catacombs","Catacombs",true));
		dictSceneInfo.Add("bandit_fortress", new SceneInfo(46,"bandit_fortress","Cliffs",false));
		dictSceneInfo.Add("bandit_fortress_interior", new SceneInfo(47,"bandit_fortress_interior","Fortress",true));
		dictSceneInfo.Add("underground_ruins", new SceneInfo(48,"underground_ruins","Ruins",true));
		dictSceneInfo.Add("dwarf_city", new SceneInfo(49,"dwarf_city","Dwarven Stronghold",true));
		dictSceneInfo.Add("volcano", new SceneInfo(50,"volcano","Dwarven Tunnels",true));
		dictSceneInfo.Add("temple1", new SceneInfo(51,"temple1","Temple",true));
		dictSceneInfo.Add("temple2", new SceneInfo(52,"temple2","Temple",true));
		dictSceneInfo.Add("temple3", new SceneInfo(53,"temple3","Temple",true));
		dictSceneInfo.Add("volcano_treasure", new SceneInfo(54,"volcano_treasure","Volcano",true));
		dictSceneInfo.Add("ValemarKeep", new SceneInfo(55,"ValemarKeep","Valemar Ruins",true));

		dictSceneInfo.Add("cave01", new SceneInfo(59,"cave01","Cave",true));
		dictSceneInfo.Add("cave02", new SceneInfo(60,"cave02","Cave",true));
		dictSceneInfo.Add("cave03", new SceneInfo(61,"cave03","Cave",true));
		dictSceneInfo.Add("cave04", new SceneInfo(62,"cave04","Cave",true));
		dictSceneInfo.Add("cave05", new SceneInfo(63,"cave05","Ice Cave",true));
		dictSceneInfo.Add("cave06", new SceneInfo(64,"cave06","Goblin Mine",true));
		dictSceneInfo.Add("houseRich1", new SceneInfo(65,"houseRich1","House",true));
		dictSceneInfo.Add("houseRich2", new SceneInfo(66,"houseRich2","House",true));
		dictSceneInfo.Add("houseRich3", new SceneInfo(67,"houseRich3","House",true));
		dictSceneInfo.Add("houseRich4", new SceneInfo(68,"houseRich4","House",true));
		dictSceneInfo.Add("houseRich5", new SceneInfo(69,"houseRich5","House",true));
		dictSceneInfo.Add("houseRich6", new SceneInfo(70,"houseRich6","House",true));
		dictSceneInfo.Add("call_shop", new SceneInfo(71,"call_shop","Shop",true));
		dictSceneInfo.Add("call_shop2", new SceneInfo(72,"call_shop2","Shop",true));
		dictSceneInfo.Add("callaheim_magic_shop", new SceneInfo(73,"callaheim_magic_shop","Shop",true));

		dictSceneInfo.Add("netherworld", new SceneInfo(74,"netherworld","Netherworld",true));
	}

	/// <summary>
	/// Global data and player state are reset and a fresh game is initialized before the start
	/// location is set, so the location and any debug quests or items land in the new state. The
	/// autosave comes last so that it captures all of them.
	/// </summary>
	public static void createNewGame() {
		LogMgr.log(MyGameMgr.LOG_SYSTEM,"Creating new game");
		GameDataMgr.dataMgr.clearAllData();
		PlayerDataMgr.instance.clearGameState();
		PlayerDataMgr.instance.initForNewGame();
		if (enableDebug) {
			PlayerDataMgr.instance.setWorldLocation(DEBUG_GAME_START_SCENE,DEBUG_GAME_START_POS,DEBUG_GAME_START_FACING);
			if (debugQuestData != null) {
				for (int i = 0; i < debugQuestData.Length; i++) {
					PlayerDataMgr.instance.questMgr.addQuest(debugQuestData[i].questId);
					// The instance is used without a null check, so addQuest must leave an
					// instance for this id. Steps are added before setComplete runs.
					QuestInstance qi = PlayerDataMgr.instance.questMgr.getQuestInstance(debugQuestData[i].questId);
					for (int j = 0; j < debugQuestData[i].activeSteps.Length; j++) {
						qi.addActiveStep(debugQuestData[i].activeSteps[j]);
					}
					if (debugQuestData[i].isCompleted) {
						PlayerDataMgr.instance.questMgr.setComplete(debugQuestData[i].questId);
					}
				}
			}
			if (debugItems != null) {
				for (int i = 0; i < debugItems.Length; i++) {
					ItemDef itemDef = ItemDefMgr.getItemDef(debugItems[i]);
					if (itemDef != null) {
						// Debug items go into the inventory of
						// PlayerInterface.instance.currentActor.
						PlayerInterface.instance.currentActor.inventory.addItemInstance(itemDef);
					}
					else {
						Debug.Log("Debug item def not found: " + debugItems[i]);
					}
				}
			}
		}
		else {
			PlayerDataMgr.instance.setWorldLocation(INTRO_SCENE,INTRO_START_POS,INTRO_START_FACING);
		}

		GameState.saveGame(FileMgr.instance.getAutoSaveFilename());
	}

	public static void loadGame(string filename) {
		// Player state is cleared before GameState reads the save file.
		PlayerDataMgr.instance.clearGameState();
		GameState.loadGame(filename);
	}

	public static void setLinkTarget(string targetObjectName) {
		linkToTarget = true;
		linkTargetName = targetObjectName;
	}
	
	public static void clearLinkTarget() {
		linkToTarget = false;
		linkTargetName = string.Empty;
	}
	
	public static void launchGameLoader() {
		// Switches to the scene named GameLoader through Unity's Application.LoadLevel, so that
		// scene must be included in the build.
		Application.LoadLevel("GameLoader");
	}

	/// <summary>
	/// Dictionary lookup that returns null for an unknown name. A null name would make TryGetValue
	/// throw, which is why getSaveGameDesc substitutes Unknown before calling it.
	/// </summary>
	public static SceneInfo getSceneInfo(string sceneName) {
		SceneInfo result = null;
		if (dictSceneInfo.TryGetValue(sceneName, out result)) {
			return result;
		}
		return null;
	}

	/// <summary>
	/// Scans all values and returns the first whose sceneId matches, or null if none does; the 999
	/// written for unknown scenes finds nothing here.
	/// </summary>
	public static SceneInfo getSceneInfo(int sceneId) {
		foreach (SceneInfo thisInfo in dictSceneInfo.Values) {
			if(thisInfo.sceneId == sceneId) {
				return thisInfo;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first underscore-separated field; for example, Hero from Hero_1200_5_3.
	/// </summary>
	public static string extractPlayerName(string desc) {
		string[] segments = desc.Split('_');
		if (segments.Length > 0) {
			return segments[0];
		}
		return "Unknown";
	}

	/// <summary>
	/// Parses the second field as the game tick and formats it through MyGameMgr.getTimeDesc. A
	/// missing, non-numeric or out-of-range value gives Day Unknown.
	/// </summary>
	public static string extractGameTime(string desc) {
		string[] segments = desc.Split('_');
		if (segments.Length < 2) {
			return "Day Unknown";
		}
		int gameTick = 0;
		if (Int32.TryParse(segments[1], out gameTick)) {
			return MyGameMgr.getTimeDesc(gameTick);
		}
		return "Day Unknown";
	}

	/// <summary>
	/// Returns the third field as text without checking that it is numeric; for example, 5 from
	/// Hero_1200_5_3.
	/// </summary>
	public static string extractPlayerLevel(string desc) {
		string[] segments = desc.Split('_');
		if (segments.Length < 3) {
			return "Unknown";
		}
		return ""+segments[2];
	}

	public static string extractPlayerLocation(string desc) {
		string[] segments = desc.Split('_');
		if (segments.Length < 4) {
			return "Unknown Location";
		}
		// int.Parse throws on a non-numeric fourth field. An id with no table entry, such as 999,
		// yields Unknown Location.
		int sceneId = int.Parse(segments[3]);
		SceneInfo sceneInfo = getSceneInfo(sceneId);
		if(sceneInfo != null) {
			return sceneInfo.sceneDesc;
		}
		return "Unknown Location";
	}

	/// <summary>
	/// Field order must match the extract methods. For a player named Hero at tick 1200 and level 5
	/// in aralon_continent, the result is Hero_1200_5_3, and extractPlayerLocation maps 3 back to
	/// Aralon Kingdom. Only the scene id is stored, never the scene name, so the name's own
	/// underscores do not matter.
	/// </summary>
	public static string getSaveGameDesc() {
		StringBuilder desc = new StringBuilder();
		// The extractors split on every underscore, so an underscore left in the name would shift
		// all later fields.
		desc.Append(Util.filterUnderscores(PlayerDataMgr.instance.mainActor.name));
		desc.Append("_"+MyGameMgr.gameTick);
		desc.Append("_"+PlayerDataMgr.instance.mainActor.level);
		string sceneName = PlayerDataMgr.instance.currentScene;
		if(sceneName == null || sceneName.Equals(String.Empty)) {
			sceneName = "Unknown";
		}
		SceneInfo sceneInfo = getSceneInfo(sceneName);
		if(sceneInfo == null) {
			// 999 has no entry in the scene table, so this save later reads as Unknown Location.
			desc.Append("_999");
		}
		else {
			desc.Append("_"+sceneInfo.sceneId);
		}
		return desc.ToString();
	}
}
