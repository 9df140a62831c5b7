/*
 * One quest step. Its conditions come from ConditionalDataDef, along with optional goal text,
 * per-language journal text and markers that name scene objects. Journal lookups fall back to
 * English, then to null, before going through LanguageMgr.getString. Goal text falls back to
 * listing the conditions.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class QuestStep : ConditionalDataDef {
	public string stepName;
	public string nextStepName;
	
	protected string goalText;

	public Dictionary<string, string> dictJournalText = new Dictionary<string, string>();
	
	protected List<QuestStepMarker> listMarkers = new List<QuestStepMarker>();
	
	// if conditions are met, quest step will automatically move to next step
	protected bool enableAutoAdvance=true;
	
	public QuestStep(string stepName) {
		this.stepName = stepName;
	}

	public void addQuestStepMarker( QuestStepMarker marker ) {
		this.listMarkers.Add( marker );
	}
	
	public GameObject getMarkerObject( string currentScene ) {
		foreach( QuestStepMarker marker in listMarkers ) {
			// A marker with a null scene matches any scene. The first marker whose object
			// GameObject.Find returns wins; inactive or missing objects move on to the next
			// marker.
			if( marker.sceneName == currentScene || marker.sceneName == null ) {
				GameObject obj = GameObject.Find(marker.objName);
				if( obj != null ) {
					return obj;
				}
			}
		}
		return null;
	}
	
	public bool isAutoAdvance() {
		// Auto advance counts only when the step has conditions; without them this returns false
		// whatever the flag holds.
		if( hasConditions() ) {
			return this.enableAutoAdvance;
		}
		return false;
	}
	
	public bool hasKillCondition( string npcId ) {
		
		if( hasConditions() == false ) {
			return false;
		}
		
		foreach( ConditionDef con in listConditions ) {
			if( con.type == ConditionDef.ConditionType.KILL && con.sData == npcId ) {
				return true;
			}
		}
		
		return false;
	}

	public bool hasItemCondition( string itemId ) {
		
		if( hasConditions() == false ) {
			return false;
		}
		
		foreach( ConditionDef con in listConditions ) {
			if( con.type == ConditionDef.ConditionType.GATHER && con.sData == itemId ) {
				return true;
			}
		}
		
		return false;
	}
	
	public void setAutoAdvance( bool b ) {
		this.enableAutoAdvance = b;
	}
	
	public void setGoalText( string s) {
		this.goalText = s;
	}

	public string getGoalText() {
		// With no goal text set, builds one line per condition from its ToString; a step with no
		// conditions yields an empty string.
		if( this.goalText == null ) {
			
			// no goal text, so build a list of the conditions to finish the step
			
			StringBuilder goal = new StringBuilder();
			
			if( hasConditions() ) {
				foreach( ConditionDef con in listConditions ) {			
					goal.AppendLine( con.ToString() );
				}
			}
			
			return goal.ToString();
		}
		
		// Explicit goal text goes through LanguageMgr.getString, like the journal text.
		return LanguageMgr.getString(goalText);
	}
	
	public bool hasJournalText() {
		if( getJournalText() != null ) {
			return true;
		}
		return false;
	}
	
	public void setJournalText(string txt) {
		setJournalText( LanguageMgr.ENGLISH, txt );
	}
	
	public void setJournalText(string language, string txt) {
		// Dictionary.Add throws if the same language is set twice.
		dictJournalText.Add( language, txt );
	}
	
	public string getJournalText() {
		// get text for current language. if doesnt exist, get the english version. if that doesn't exist, get the first available language.
		return LanguageMgr.getString(getJournalText( LanguageMgr.currentLanguage ));
	}

	public string getJournalText(string lang) {
		if( dictJournalText.ContainsKey( lang ) ) {
			return dictJournalText[lang];
		}
		
		// if text not found, return english
		if( dictJournalText.ContainsKey( LanguageMgr.ENGLISH ) ) {
			return dictJournalText[LanguageMgr.ENGLISH];
		}
		
		return null;
	}
}
