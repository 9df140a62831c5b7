using System.Collections.Generic;
using UnityEngine;

public class ClassDefMgr {
	public static string[] resourceFiles = new string[] {
		"classDatabase" };

	/// <summary>
	/// Kept in load order, which is the order the class panel lists them in.
	/// </summary>
	private static List<CharClassDef> listClassDef = new List<CharClassDef>();

	public ClassDefMgr()
	{
	}

	public static void clearDefs() {
		listClassDef.Clear();
	}

	/// <summary>
	/// A duplicate id is only logged. The first definition stays.
	/// </summary>
	public static void addClassDef( CharClassDef def ) {
		if( getClassDefQuiet( def.id ) != null ) {
			MonoBehaviour.print( "Class definition already exists: " + def.id );
		}
		else {
			listClassDef.Add( def );
		}
	}

	/// <summary>
	/// An unknown id logs and returns null.
	/// </summary>
	public static CharClassDef getCharClassDef( string id ) {
		CharClassDef def = getClassDefQuiet( id );
		if( def == null ) {
			Debug.Log( "Class def not found: " + id );
		}
		return def;
	}

	/// <summary>
	/// The classes offered for a character model, in load order. The class data names no model
	/// restrictions, so every model is offered every class. Returns a new list.
	/// </summary>
	public static List<CharClassDef> getCharClasses( string modelId ) {
		return new List<CharClassDef>( listClassDef );
	}

	private static CharClassDef getClassDefQuiet( string id ) {
		foreach( CharClassDef def in listClassDef ) {
			if( def.id == id ) {
				return def;
			}
		}
		return null;
	}
}
