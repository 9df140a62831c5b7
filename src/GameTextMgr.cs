/*
 * Static registry of game text definitions keyed by id, with lookups that return null when nothing
 * matches.
 */
using System.Collections.Generic;

public class GameTextMgr {

	public static string[] resourceFiles = {"gameText"};
	private static Dictionary<string, GameTextDef> dictGameTextDef = new Dictionary<string, GameTextDef>();
	
	public GameTextMgr(){}
	
	public static void clearDefs(){
		dictGameTextDef.Clear();
	}
	
	/// <summary>
	/// For a duplicate id the first definition is kept and an error is logged.
	/// </summary>
	public static void addGameTextDef(GameTextDef def){
		if(dictGameTextDef.ContainsKey(def.id))
		{
			UnityEngine.Debug.LogError("Game Text definition already exists: " + def.id);
		}
		else
		{
			dictGameTextDef.Add (def.id, def);
		}
	}
	
	public static GameTextDef getGameTextDef(string id) {
		// Null or empty ids return null silently; unknown ids log an error.
		if(id == null || id == string.Empty){return null;}
		GameTextDef def = null;
		if(dictGameTextDef.TryGetValue(id, out def))
		{
			return def;
		}
		else
		{
			UnityEngine.Debug.LogError("Game Text def not found: " + id);
		}
		return null;
	}
}
