/*
 * Keeps one StringTable per supported language in a static dictionary, loaded from the binary
 * resources "lang/<id>" on first use. It returns translated strings for the current language,
 * which is stored as an index in PlayerPrefs. setCurrentLanguage switches the language and tells
 * every SimpleQuad to refresh. In the editor, getString records each requested key into all
 * tables, and an optional on-screen panel can save the tables to .bytes files, export and import
 * them as text, or reset them.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class LanguageMgr : MonoBehaviour {
	public static string FLAG_PICKED_LANG = "PickedLang";
	public bool showLangGui;
	public static Dictionary<string, StringTable> dictTable = new Dictionary<string, StringTable>();
	
	/// <summary>
	/// Languages and LanguageDesc are parallel arrays. The saved PlayerPrefs value is an index into
	/// Languages, so their order must stay fixed.
	/// </summary>
	public static string[] Languages = {"en", "de", "es", "fr", "it"};
	public static string[] LanguageDesc = {"English", "Deutsch", "Español", "Français", "Italiano"};
	public static string ENGLISH = Languages[0];
	public static string currentLanguage = ENGLISH;
	public static bool initialized = false;
	
	private void Awake (){	
		initialize();
	}
	
	public static void initialize(){
		if(initialized) return;
		// The flag is set before loading, so any call made while loading returns at once.
		initialized = true;
		
		// When nothing has been saved, index 0 is used, which is English.
		currentLanguage = Languages[PlayerPrefs.GetInt(MyGameMgr.OPTION_LANGUAGE, 0)];
		initLanguageFile("en");
		initLanguageFile("de");
		initLanguageFile("es");
		initLanguageFile("fr");
		initLanguageFile("it");
	}

	public static void setCurrentLanguage(string lang){
		for(int i = 0; i < Languages.Length; i++){
			// A code not in Languages leaves both the current language and the saved preference
			// unchanged.
			if(Languages[i] == lang){				
				PlayerPrefs.SetInt(MyGameMgr.OPTION_LANGUAGE, i);
				currentLanguage = lang;
				object[] objScripts = UnityEngine.Object.FindObjectsOfType(typeof(SimpleQuad));
				SimpleQuad[] sqs = objScripts as SimpleQuad[];
				for(int j = 0; j < sqs.Length; j++){
					sqs[j].onLangChange();
				}
				break;
			}
		}
		
	}
	
	private void OnGUI(){
		if(Application.isEditor && showLangGui){
			if(GUI.Button(new Rect(0, Screen.height*0.25f, 100, 40), "Translate")){
				translateAll();
			}
			if(GUI.Button(new Rect(0, Screen.height*0.35f, 100, 40), "Save")){
				saveAll();
			}
			if(GUI.Button(new Rect(0, Screen.height*0.45f, 100, 40), "ExportAsText")){
				exportAll();
			}
			if(GUI.Button(new Rect(0, Screen.height*0.55f, 100, 40), "ImportFromText")){
				importAll();
			}
			if(GUI.Button(new Rect(0, Screen.height*0.65f, 100, 40), "Reset")){
				resetAll();
			}
		}
		
	}

	
	public static StringTable initLanguageFile(string id){
		// Each call replaces any existing table for this id.
		StringTable sm = StringTable.loadFromStream(getLangDataStream(id));
		dictTable[id] = sm;
		return sm;
	}

	public static FileReadStream getLangDataStream(string langId){
		TextAsset raw_asset = Resources.Load("lang/"+langId) as TextAsset;
		if (raw_asset == null){
			Debug.Log("Lang File not found: "+langId);
			return null;
		}
		MemoryStream ms = new MemoryStream(raw_asset.bytes);
		// An empty asset is treated the same as a missing one, and both return null.
		if(ms.Length < 1){
			Debug.Log("Lang File not valid: "+langId);
			return null;
		}
		BinaryReader br = new BinaryReader(ms);
		FileReadStream frs = new FileReadStream(br);
		return frs;
	}
	
	public string getLangDataString(string langId){
		TextAsset raw_asset = Resources.Load("lang/"+this.name+"_Text") as TextAsset;
		if (raw_asset == null){
			return null;
		}
		return raw_asset.text;
	}
	
	public FileWriteStream getWriteStream(){
		MemoryStream ms = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(ms);
		FileWriteStream fws = new FileWriteStream(bw, ms);
		return fws;
	}

	public void saveStream(string filename, FileWriteStream fws){
		File.WriteAllBytes(filename, fws.ms.ToArray());
	}
			
	public static string recordGlobal(string s){
		initialize();
		if(s == null) return null;
		// Adding the key to every table makes a new string show up for translation in all
		// languages. The input is returned unchanged, and null passes through.
		foreach(StringTable sm in dictTable.Values){
			sm.ensureKey(s);
		}
		return s;
	}
	
	public static string getString(string key){
		return getString(currentLanguage, key);
	}
	
	public static string getString(string lang, string key){
		initialize();
		if(Application.isEditor){
			recordGlobal(key);
		}
		// The dictionary indexer throws if lang has no table. An empty translation falls back to
		// the key, so an untranslated "Start" returns "Start".
		string res = dictTable[lang].get(key);
		if(res.Length < 1){
			return key;
		}
		return res;
	}
	
	public static void saveAll(){
		// Saving runs only while English is the current language, and translateAll has the same
		// guard.
		if(currentLanguage != ENGLISH){
			return;
		}
		
		foreach(KeyValuePair<string, StringTable> pair in dictTable){
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);
			FileWriteStream fws = new FileWriteStream(bw, ms);
			pair.Value.saveToStream(fws);
			fws.close();
			
			// Application.dataPath points into the project's Assets folder in the editor, so the
			// files land next to the resources they are loaded from.
			string filename = Application.dataPath+"/Resources/lang/"+pair.Key+".bytes";
			File.WriteAllBytes(filename, fws.ms.ToArray());
		}
	}
	
	public static void exportAll(){
		if(Application.isEditor){
			foreach(KeyValuePair<string, StringTable> pair in dictTable){
				string filename = Application.dataPath+"/Resources/lang/"+pair.Key+"_Text.txt";
				pair.Value.saveToTextFile(filename);
			}
		}
	}
	
	public static void importAll(){
		if(Application.isEditor){
			// The keys are copied first because replacing entries while enumerating the dictionary
			// would invalidate the enumerator.
			List<string> keys = new List<string>(dictTable.Keys);
			foreach(string key in keys){
				string filename = Application.dataPath+"/Resources/lang/"+key+"_Text.txt";
				StringTable oldST = dictTable[key];
				dictTable[key] = StringTable.loadFromTextFile(filename);
				Debug.Log("Lang "+key+" keys imported: "+oldST.getAllKeys().Count+" -> "+dictTable[key].getAllKeys().Count);
			}
		}
	}
	
	public static void resetAll(){
		foreach(StringTable sm in dictTable.Values){
			sm.reset();
		}
	}
	
	public void translateAll(){
		if(currentLanguage != ENGLISH){
			return;
		}
		
		foreach(KeyValuePair<string, StringTable> pair in dictTable){
			LinkedList<string> target = pair.Value.getEmptyKeys();
			StartCoroutine(doTranslate(pair.Key, target));
		}
	}
	
	IEnumerator doTranslate(string targetLang, LinkedList<string> list){
		yield return null;
	}
		
	protected static String translate(String txt){
		String copy = txt.Replace("%MIN%", "% MIN %");
		copy = copy.Replace("%MAX%", "% MAX %");
		copy = repairSpecial(copy);
		return copy;
	}
	
	protected static String repairSpecial(String txt){
		String copy = txt.Replace("% MIN %", "%MIN%");
		copy = copy.Replace("% MAX %", "%MAX%");
		return copy;
	}
	
	protected static String repairText(String txt){
		if(txt == null) return string.Empty; 
		// Only the two entities &#39; and &quot; are decoded, and null becomes an empty string.
		String copy = txt.Replace("&#39;", "'");
		copy = copy.Replace("&quot;", "\"");
		return copy;
	}
}
