using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// mapPos is set from the constructor coordinates. allowFastTravel defaults to true unless the
/// loader clears it.
/// </summary>
public class LocationDef {
	public string id;
	public string groupId;
	public Vector2 mapPos;
	public string sceneName;
	public string targetObjectName;
	public bool allowFastTravel=true;
	
	protected Dictionary<string, string> dictText = new Dictionary<string, string>();
	
	public LocationDef(string id, float mapX, float mapY) {
		this.id = id;
		mapPos = new Vector2( mapX, mapY );
	}
	
	public void setText(string txt) {
		setText( LanguageMgr.ENGLISH, txt );
	}
	
	/// <summary>
	/// Dictionary.Add throws if this language already has text.
	/// </summary>
	public void setText(string language, string txt) {
		dictText.Add( language, txt );
	}
	
	/// <summary>
	/// Unlike the other text getters, this does not pass through LanguageMgr.getString, so the
	/// stored text is returned as is.
	/// </summary>
	public string getText() {
		// get text for current language. if doesnt exist, get the english version. if that doesn't exist, get the first available language.
		return getText( LanguageMgr.currentLanguage );
	}

	/// <summary>
	/// Falls back to English and then to null.
	/// </summary>
	public string getText(string lang) {
		if( dictText.ContainsKey( lang ) ) {
			return dictText[lang];
		}
		
		// if text not found, return english
		if( dictText.ContainsKey( LanguageMgr.ENGLISH ) ) {
			return dictText[LanguageMgr.ENGLISH];
		}
		
		return null;
	}
}
