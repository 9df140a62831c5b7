/*
 * Reads and writes save files. The layout is a version int, date string and description string,
 * then the DataMgr payload, then SAVE_GAME_CODE as a trailer. saveGame writes this layout, and
 * loadGameDesc reads only the header. loadGameDataMgr loads into a separate DataMgr, and loadGame
 * replaces the live data and checks the trailer.
 */
using System;
using UnityEngine;

public class GameState {
	public static float timeLastLoadGame;
	public static float timeLastSaveGame;
	public static int SAVE_VERSION_1 = 1;
	public static string SAVE_GAME_CODE = "Aralon2";
	public static int MAX_SAVES_PER_SLOT = 5;
	
	public GameState(){}
	
	public static void saveGame(String filename)
	{
		// No save is written while the main actor is dead.
		if(PlayerDataMgr.instance.mainActor.isDead)
		{
			return;
		}
		FileWriteStream d = FileMgr.instance.getWriteStream();
		d.writeInt(SAVE_VERSION_1);
		d.writeString(DateTime.Now.ToShortDateString());
		Debug.Log ("***********Date time saved:" + DateTime.Now.ToShortDateString());		
		string saveGameDesc = GameConfig.getSaveGameDesc(); 
		d.writeString(saveGameDesc);
		Debug.Log ("Desc: " + saveGameDesc);

		// Listeners are notified before non-persistent data is cleared and the data is serialized.
		GameMgr.instance.notifySaveGame();
		GameDataMgr.dataMgr.clearNonPersistentData();
		GameDataMgr.dataMgr.saveToStream(d);
		// loadGame compares this trailer to decide whether the load succeeded.
		d.writeString(SAVE_GAME_CODE);
		d.close();
		FileMgr.instance.saveStreamLocal(d, filename);
		Debug.Log("Saved game to file: " + filename);
		timeLastSaveGame = Time.time;
	}

	public static string loadGameDesc(FileReadStream stm)
	{
		// Skips the version and date, and closes the stream after reading the description.
		stm.readInt();
		stm.readString();
		string s = stm.readString();
		stm.close();
		return s;
	}

	public static DataMgr loadGameDataMgr(FileReadStream stm)
	{
		if (stm == null)
		{
			Debug.Log ("loadGameDataMgr: Stream is null");
		}
		int i = stm.readInt();
		Debug.Log("loadGameDataMgr Version Int : " + (i));
		stm.readString();
		string s = stm.readString();
		Debug.Log("loadGameDataMgr Desc : " + s);
		// Loads into a fresh DataMgr, so the live data is untouched; the trailer is not read here.
		DataMgr dm = new DataMgr();
		dm.loadFromStream(stm);
		stm.close();
		return dm;
	}

	public static bool loadGame(String filename)
	{
		
		Debug.Log("load game file: " + filename);		
		FileReadStream stm = FileMgr.instance.getReadStreamLocal(filename);
		stm.readInt();
		stm.readString();
		stm.readString();
		// Live data is replaced before the trailer is checked, so a false result still leaves the
		// reloaded data in place.
		GameDataMgr.dataMgr.clearAllData();
		GameDataMgr.dataMgr.loadFromStream(stm);
		string s = stm.readString();
		stm.close();
		
		if(s != SAVE_GAME_CODE)
		{
			// Game did not load.
			return false;
		}
		// Notification and log clearing happen only when the trailer matches.
		GameMgr.instance.notifyLoadGame();

		GameEventLog.instance.clear();
		timeLastLoadGame = Time.time;
		return true;
	}
}
