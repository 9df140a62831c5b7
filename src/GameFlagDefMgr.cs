/*
 * Static registry of game flag definitions keyed by id, with lookups that return null when nothing
 * matches.
 */
using System.Collections.Generic;

public class GameFlagDefMgr {

	public static string[] resourceFiles = {"gameFlags"};
	private static Dictionary<string, GameFlagDef> dictGameFlagDef = new Dictionary<string, GameFlagDef>();
	
	public GameFlagDefMgr(){}
	
	public static void clearDefs(){
		dictGameFlagDef.Clear();
	}
	
	/// <summary>
	/// For a duplicate id the first definition is kept and a message is printed.
	/// </summary>
	public static void addGameFlagDef(GameFlagDef def){
		if(dictGameFlagDef.ContainsKey(def.id))
		{
			UnityEngine.MonoBehaviour.print("Location definition already exists: " + def.id);
		}
		else
		{
			dictGameFlagDef.Add (def.id, def);
		}
	}
	
	public static GameFlagDef getGameFlagDef(string id) {
		// Null or empty ids return null without logging; unknown ids are logged.
		if(id == null || id == string.Empty){return null;}
		GameFlagDef def = null;
		if(dictGameFlagDef.TryGetValue(id, out def))
		{
			return def;
		}
		else
		{
			UnityEngine.Debug.Log("Location def not found: " + id);
		}
		return null;
	}
}
