/*
 * Holds a game flag id with per-language text that falls back to English, then null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameFlagDef {
	public string id;
	protected Dictionary<String,String> dictText = new Dictionary<String,String>();
	
	public GameFlagDef(string id){
		this.id = id;
	}

	public void setText(String txt){
		setText(LanguageMgr.ENGLISH, txt);
	}
	
	/// <summary>
	/// Adding text twice for one language throws.
	/// </summary>
	public void setText(String language, String txt){
		dictText.Add (language, txt);
	}
	
	public string getText()
	{
		return LanguageMgr.getString(getText(LanguageMgr.currentLanguage));
	}
	
	public string getText(String lang)
	{
		if(dictText.ContainsKey (lang)){
			return dictText[lang];
		}
		if(dictText.ContainsKey (LanguageMgr.ENGLISH)){
			return dictText[LanguageMgr.ENGLISH];
		}
		return null;
	}
}
