/*
 * One spoken line in a dialog, with a speaker id, voice clip, emote group and per-language text
 * that falls back to English.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogSection {
	public String speakerId;						//id of actor in game
	public String voiceClipName;					//name of voiceClip to play
	public string emoteGroup;						//name of emote group
	protected Dictionary<String,String> dictText = new Dictionary<String,String>();
	
	public DialogSection(){}

	public void setVoiceClipName(String s){
		voiceClipName = s;
	}
	
	public void setText(String txt){
		setText(LanguageMgr.ENGLISH, txt);
	}
	
	public void setText(String language, String txt){
		// Dictionary.Add throws on a second text for the same language.
		dictText.Add (language, txt);
	}
	
	public string getText()
	{
		// The resolved text is passed through LanguageMgr.getString before being returned.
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
