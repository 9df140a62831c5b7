using System.Collections.Generic;
using UnityEngine;

public class TalentDefMgr {
	public static string[] resourceFiles = new string[] {
		"talentDatabase" };

	private static Dictionary<string, TalentDef> dictTalentDef = new Dictionary<string, TalentDef>();

	public TalentDefMgr()
	{
	}

	public static void clearDefs() {
		// empty dictionary
		dictTalentDef.Clear();
	}

	public static bool hasTalentDef( string id ) {
		return id != null && dictTalentDef.ContainsKey( id );
	}

	/// <summary>
	/// A duplicate id is only logged. The first definition stays.
	/// </summary>
	public static void addTalentDef( TalentDef def ) {
		if( dictTalentDef.ContainsKey(def.id) ) {
			MonoBehaviour.print( "Talent definition already exists: " + def.id );
		}
		else {
			dictTalentDef.Add( def.id, def );
		}
	}

	/// <summary>
	/// A null or empty id returns null quietly. An unknown id logs and returns null.
	/// </summary>
	public static TalentDef getTalentDef( string id ) {
		if( !Util.isValid( id ) ) {
			return null;
		}

		TalentDef def = null;
		if( dictTalentDef.TryGetValue( id, out def ) ) {
			return def;
		}

		Debug.Log( "Talent def not found: " + id );
		return null;
	}

	/// <summary>
	/// Run once all talent files are loaded. The parser gives each talent its parent as it reads it,
	/// and nothing reads more of a talent's lineage, so nothing is left to pair.
	/// </summary>
	public static void connectTalentElements() {
	}

	/// <summary>
	/// The icon texture under the item icon folder; null for no icon.
	/// </summary>
	public static Texture getGuiIconTexture( string iconName ) {
		if( !Util.isValid( iconName ) ) {
			return null;
		}
		return Resources.Load( ItemDefMgr.RESOURCE_BASE_ICONS + iconName ) as Texture;
	}
}
