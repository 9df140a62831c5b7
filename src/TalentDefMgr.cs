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
	/// Run once all talent files are loaded: each talent is listed as a child of its parent, and
	/// a talent with a chain effect id is linked to that talent (unknown ids are logged).
	/// </summary>
	public static void connectTalentElements() {
		foreach( TalentDef def in dictTalentDef.Values ) {
			def.listChildren.Clear();
		}
		foreach( TalentDef def in dictTalentDef.Values ) {
			if( def.parentTalentDef != null ) {
				def.parentTalentDef.listChildren.Add( def );
			}
			def.chainTalentDef = null;
			if( Util.isValid( def.chainEffectId ) ) {
				def.chainTalentDef = getTalentDef( def.chainEffectId );
			}
		}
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
