/*
 * Static registry of quest definitions keyed by id; a repeated id is printed and the first one
 * kept. A missing id counts as an error: getQuestDef logs it, pauses the editor with Debug.Break
 * and returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestDefMgr : MonoBehaviour {
	public static string[] resourceFiles = new string[] {
		"questDatabase",
		"questOther" };
	
	static Dictionary<string, QuestDef> dictQuestDef = new Dictionary<string, QuestDef>();
	
	public QuestDefMgr(){
	}

	public static void clearDefs() {
		// empty dictionary
		dictQuestDef.Clear();
	}

	public static void loadQuestDefs() {
		
	}

	public static void addQuestDef( QuestDef def ) {
		if( dictQuestDef.ContainsKey(def.id) ) {
			print( "Quest definition already exists for Quest " + def.id );
		}
		else {
			dictQuestDef.Add( def.id, def );
		}
	}
	
	public static QuestDef getQuestDef( string id ) {
		QuestDef def = null;
		// There is no null guard, so a null id makes TryGetValue throw ArgumentNullException.
		if( dictQuestDef.TryGetValue( id, out def ) ) {
			return def;
		}
		Debug.LogError( "Quest ID not found: " + id );
		Debug.Break();
		return null;
	}
}
