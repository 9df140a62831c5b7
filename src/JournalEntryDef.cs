using UnityEngine;
using System.Collections.Generic;

public class JournalPage {
	protected Dictionary<string, string> dictText = new Dictionary<string, string>();
	
	public JournalPage() {
	}
	
	public void setText(string txt) {
		setText( LanguageMgr.ENGLISH, txt );
	}
	
	/// <summary>
	/// Dictionary.Add throws if this language already has text for the page.
	/// </summary>
	public void setText(string language, string txt) {
		dictText.Add( language, txt );
	}
	
	/// <summary>
	/// The result passes through LanguageMgr.getString, so stored text may be a key, not literal
	/// text.
	/// </summary>
	public string getText() {
		// get text for current language. if doesnt exist, get the english version. if that doesn't exist, get the first available language.
		return LanguageMgr.getString(getText( LanguageMgr.currentLanguage ));
	}

	/// <summary>
	/// Falls back to English and then to null. No other language is tried.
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

/// <summary>
/// The page order in listPages is the reading order of the entry.
/// </summary>
public class JournalEntryDef {
	public string id;
	
	public List<JournalPage> listPages = new List<JournalPage>();
	
	public JournalEntryDef(string id) {
		this.id = id;
	}
	
	public void addPage( JournalPage page ) {
		listPages.Add( page );
	}
	
}
