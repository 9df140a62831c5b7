/*
 * Static registry of journal entry definitions keyed by id, filled by addJournalEntryDef and read
 * by getJournalEntryDef; a repeated id is printed and ignored, so the first definition added is
 * kept.
 */
using System.Collections.Generic;
using UnityEngine;

public class JournalEntryDefMgr {
	public static string[] resourceFiles = new string[] {
		"journalDatabase"};
		
	private static Dictionary<string, JournalEntryDef> dictJournalEntryDef = new Dictionary<string, JournalEntryDef>();
	
	public JournalEntryDefMgr()
	{
	}

	public static void clearDefs() {
		// empty dictionary
		dictJournalEntryDef.Clear();
	}

	public static void addJournalEntryDef( JournalEntryDef def ) {
		if( dictJournalEntryDef.ContainsKey(def.id) ) {
			MonoBehaviour.print( "Journal Entry definition already exists: " + def.id );
		}
		else {
			dictJournalEntryDef.Add( def.id, def );
		}
	}
	
	public static JournalEntryDef getJournalEntryDef( string id ) {
		
		// Null and empty ids return null without logging; only an unknown non-empty id is logged.
		if( id == null || id == string.Empty ) {
			return null;
		}
		
		JournalEntryDef def = null;
		if( dictJournalEntryDef.TryGetValue( id, out def ) ) {
			return def;
		}
		
		Debug.Log ("Journal Entry def not found: " + id);
		return null;
	}	
}
