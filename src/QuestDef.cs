using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class QuestDef : DataDef {
	public string id;
	public string name;
	public int gold;
	public int xp;
	public int faction;

	public string chainQuestId;

	public string recipeId;
	
	public bool autoComplete=false; //Automatically complete the quest when all steps are completed.
	public bool isAutoQuest;
	public string itemOnAccept;

	public List<QuestStep> listSteps = new List<QuestStep>();
	public Dictionary<string, string> dictTextStart = new Dictionary<string, string>();
	public Dictionary<string, string> dictTextProgress = new Dictionary<string, string>();
	public Dictionary<string, string> dictTextEnd = new Dictionary<string, string>();
	
	public List<string> listItems = new List<string>();

	public QuestDef (string id, string name) {
		this.id = id;
		this.name = name;
	}

	//start
	public void setTextStart(string txt) {
		setTextStart( LanguageMgr.ENGLISH, txt );
	}
	
	/// <summary>
	/// Dictionary.Add throws if this language already has text.
	/// </summary>
	public void setTextStart(string language, string txt) {
		dictTextStart.Add( language, txt );
	}
	
	public string getTextStart() {
		// get text for current language. if doesnt exist, get the english version. if that doesn't exist, get the first available language.
		return LanguageMgr.getString(getTextStart( LanguageMgr.currentLanguage ));
	}

	/// <summary>
	/// Falls back to English and then to null. The same applies to the progress and end text.
	/// </summary>
	public string getTextStart(string lang) {
		if( dictTextStart.ContainsKey( lang ) ) {
			return dictTextStart[lang];
		}
		
		// if text not found, return english
		if( dictTextStart.ContainsKey( LanguageMgr.ENGLISH ) ) {
			return dictTextStart[LanguageMgr.ENGLISH];
		}
		
		return null;
	}	

	//progress
	public void setTextProgress(string txt) {
		setTextProgress( LanguageMgr.ENGLISH, txt );
	}
	
	/// <summary>
	/// Dictionary.Add throws if this language already has text.
	/// </summary>
	public void setTextProgress(string language, string txt) {
		dictTextProgress.Add( language, txt );
	}
	
	public string getTextProgress() {
		// get text for current language. if doesnt exist, get the english version. if that doesn't exist, get the first available language.
		return LanguageMgr.getString(getTextProgress( LanguageMgr.currentLanguage ));
	}

	public string getTextProgress(string lang) {
		if( dictTextProgress.ContainsKey( lang ) ) {
			return dictTextProgress[lang];
		}
		
		// if text not found, return english
		if( dictTextProgress.ContainsKey( LanguageMgr.ENGLISH ) ) {
			return dictTextProgress[LanguageMgr.ENGLISH];
		}
		
		return null;
	}
	
	//end
	public void setTextEnd(string txt) {
		setTextEnd( LanguageMgr.ENGLISH, txt );
	}
	
	/// <summary>
	/// Dictionary.Add throws if this language already has text.
	/// </summary>
	public void setTextEnd(string language, string txt) {
		dictTextEnd.Add( language, txt );
	}
	
	public string getTextEnd() {
		// get text for current language. if doesnt exist, get the english version. if that doesn't exist, get the first available language.
		return LanguageMgr.getString(getTextEnd( LanguageMgr.currentLanguage ));
	}

	public string getTextEnd(string lang) {
		if( dictTextEnd.ContainsKey( lang ) ) {
			return dictTextEnd[lang];
		}
		
		// if text not found, return english
		if( dictTextEnd.ContainsKey( LanguageMgr.ENGLISH ) ) {
			return dictTextEnd[LanguageMgr.ENGLISH];
		}
		
		return null;
	}	

	public void addStep( QuestStep step ) {
		listSteps.Add( step );
	}

	/// <summary>
	/// Step names are expected to be unique. The first match wins.
	/// </summary>
	public QuestStep getStep( string name ) {
		foreach( QuestStep step in listSteps ) {
			if( step.stepName == name ) {
				return step;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns -1 when no step has that name.
	/// </summary>
	public int getStepIndex( string name ) {
		int index = 0;
		foreach( QuestStep step in listSteps ) {
			if( step.stepName == name ) {
				return index;
			}
			index++;
		}
		return -1;
	}
	
	/// <summary>
	/// Returns null after the last step in the list, unless that step names a next step.
	/// </summary>
	public string getNextStepName(QuestStep currentStep) {

		// an explicit next step takes precedence over the list order
		if( currentStep.nextStepName != null ) {
			return currentStep.nextStepName;
		}

		if( listSteps.IndexOf( currentStep ) == listSteps.Count-1 ) {
			return null;
		}
		
		// A step that is not in the list logs an error. With index -1, the next line then returns
		// the first step's name.
		int index = listSteps.IndexOf( currentStep );
		if( index < 0 ) {
			LogMgr.log( LogMgr.LogLevel.CRITICAL_ERROR, MyGameMgr.LOG_DATA, "****Step does not exist in list!");
		}
		
		return listSteps[index+1].stepName;
		
	}


	/// <summary>
	/// Each GATHER condition adds its item id nData times. For example, nData 3 for "herb" adds
	/// herb three times.
	/// </summary>
	public List<string> getGatheredItemList() {
		List<string> list = new List<string>();
		foreach( QuestStep step in listSteps ) {
			if( step.hasConditions() ) {
				foreach( ConditionDef con in step.getConditions() ) {
					if( con.type == ConditionDef.ConditionType.GATHER ) {
						for( int i=0; i<con.nData;i++) {
							list.Add( con.sData );
						}
					}
				}
			}
		}
		return list;
	}
}
