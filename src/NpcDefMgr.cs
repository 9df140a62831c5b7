/*
 * Static registry of NPC definitions keyed by id. A repeated id is printed and the first one kept,
 * and lookups return null on a miss. markAutoQuests links NPCs to quest definitions, so quests
 * must be loaded before it runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class NpcDefMgr : MonoBehaviour {
	public static string[] resourceFiles = new string[] {
		"npcDatabase",
		"npcOther" };

	private static Dictionary<string, NpcDef> dictNpcDef = new Dictionary<string, NpcDef>();

	public NpcDefMgr()
	{
	}

	private void Awake ()
	{

	}

	public static void clearDefs() {
		// empty dictionary
		dictNpcDef.Clear();
	}

	public static void addNpcDef( NpcDef def ) {
		if( dictNpcDef.ContainsKey(def.id) ) {
			print( "Npc definition already exists for Npc " + def.id );
		}
		else {
			dictNpcDef.Add( def.id, def );
		}
	}

	public static NpcDef getNpcDef( string id ) {
		if( id == null || id == string.Empty ) {
			return null;
		}

		NpcDef def = null;
		if( dictNpcDef.TryGetValue( id, out def ) ) {
			return def;
		}

		print( "Npc def not found: " + id );
		return null;
	}

	// flags every quest that an npc hands out automatically
	public static void markAutoQuests() {
		// Every listed quest id must already be registered: getQuestDef logs, calls Debug.Break
		// and returns null for an unknown id, and the next line would then throw
		// NullReferenceException.
		foreach( NpcDef npcDef in dictNpcDef.Values ) {
			foreach( string questId in npcDef.listAutoQuest ) {
				QuestDef questDef = QuestDefMgr.getQuestDef( questId );
				questDef.isAutoQuest = true;
			}
		}
	}
}
