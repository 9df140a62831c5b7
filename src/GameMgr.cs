/*
 * Central registry and clock for GameBehaviours. Behaviours register into a pending list, and on
 * the next Update each pending one receives onGameInit for each level from ZERO to THREE before
 * moving into the live list. Each frame the live, active behaviours then get interval onUpdate and
 * per-frame onFrame calls, plus a game tick every TICK_DURATION seconds of game time outside
 * pauses and cutscenes. Save, load, scene-change and pause notifications fan out to all live
 * behaviours, and coroutine helpers run delayed callbacks. The lists and flags are static, shared
 * by any GameMgr component.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// only the object which has this script can receive create coroutines calls
public class GameMgr : MonoBehaviour
{
	/// <summary>
	/// Seconds of Time.time between ticks; Time.time does not advance while timeScale is 0.
	/// </summary>
	public static float TICK_DURATION = 2.0f;
	
	public static int DEVICE_GEN1 = 1;
	public static int DEVICE_GEN2 = 2;
	public static int DEVICE_GEN3 = 3;
	public static int DEVICE_GEN4 = 4;
	public static int DEVICE_GEN5 = 5;
	public static int DEVICE_GEN6 = 6;
	public static int DEVICE_GEN_PC = 7;

	public static int DEVICE_GEN = 0;
	public static int TEGRA_LEVEL = 0;

	/// <summary>
	/// Cached on the first access to instance by searching the scene; instance stays null when no
	/// GameMgr exists.
	/// </summary>
	private static GameMgr myInstance = null;
	
	/// <summary>
	/// Behaviours registered but not yet initialised; Update moves them to listGb.
	/// </summary>
	protected static List<GameBehaviour> listGbNeedInit = new List<GameBehaviour>();
	protected static List<GameBehaviour> listGb = new List<GameBehaviour>();
	protected static float timeLastTick = 0.0f;
	protected static bool isPaused = false;
	protected static bool runUpdate = true;

	public static GameMgr instance
	{
		get
		{
			if(myInstance == null)
			{
				myInstance = (GameMgr)FindObjectOfType(typeof(GameMgr));
			}

			return myInstance;
		}
	}
	
	/// <summary>
	/// Starts the tick clock, so the first tick comes TICK_DURATION seconds after this call.
	/// </summary>
	public void initAwake()
	{
		timeLastTick = Time.time;
	}

	void Update()
	{
		// init gameObjects which havent been inited in separate OnAwake pass
		if(listGbNeedInit.Count > 0)
		{
			// Level-major order: every pending behaviour finishes level ZERO before any gets ONE,
			// so later levels can rely on the earlier levels of all others. This runs even while
			// runUpdate is false.
			for(int i = 0; i < (int)GameBehaviour.InitLevel.THREE+1; i++)
			{
				// Callbacks must not register or unregister behaviours, since a List being
				// enumerated with foreach throws when it changes.
				foreach(GameBehaviour gb in listGbNeedInit)
				{
					gb.onGameInit((GameBehaviour.InitLevel)i);
				}
			}
			foreach(GameBehaviour gb in listGbNeedInit)
			{
				listGb.Add(gb);
			}
			listGbNeedInit.Clear();
		}
		
		// When false, only pending initialisation runs; frame updates and ticks stop.
		if(runUpdate == false)
		{
			return;
		}
		
		onFrame();

		// notify all
		foreach(GameBehaviour gb in listGb)
		{
			if(gb.gameObject.activeInHierarchy == true)
			{
				// An interval of 0 never fires onUpdate. With an interval of 0.5 at 60 fps,
				// elapsed reaches 0.5 after about 30 frames, and resetting to 0 drops the
				// overshoot. Inactive objects accumulate no time.
				if(gb.updateInterval > 0.0f)
				{
					gb.timeUpdateElapsed += Time.deltaTime;
					if(gb.timeUpdateElapsed >= gb.updateInterval)
					{
						gb.onUpdate();
						gb.timeUpdateElapsed = 0.0f;
					}
				}
				
				if(gb.updateFrame == true)
				{
					gb.onFrame();
				}
			}
		}
		
		// gameTick check
		if(isPaused == false)
		{
			if(CutScene.cutSceneIsRunning == false)
			{
				if(Time.time - timeLastTick > TICK_DURATION)
				{
					tick();
				}
			}
		}
	}
	
	protected void tick()
	{
		// Reset before notifying, so the next tick is measured from the start of this one.
		timeLastTick = Time.time;
	
		onGameTick();

		// notify all
		foreach(GameBehaviour gb in listGb)
		{
			if(gb.gameObject.activeInHierarchy == true)
			{
				gb.onGameTick();
			}
		}
	}
	
	public static void registerGameBehaviour(GameBehaviour gb)
	{
		registerGameBehaviour(gb, 0.0f);
	}
	
	/// <summary>
	/// Duplicates in either list are ignored, so the interval from the first call stays.
	/// </summary>
	public static void registerGameBehaviour(GameBehaviour gb, float updateInterval)
	{
		// already registered
		if(listGb.Contains(gb) == true)
		{
			return;
		}
		
		if(listGbNeedInit.Contains(gb) == true)
		{
			return;
		}
		
		listGbNeedInit.Add(gb);
		
		gb.updateInterval = updateInterval;
		gb.timeUpdateElapsed = 0.0f;
	}
	
	/// <summary>
	/// Removing an absent behaviour from either list does nothing.
	/// </summary>
	public static void unregisterGameBehaviour(GameBehaviour gb)
	{
		listGbNeedInit.Remove(gb);
		listGb.Remove(gb);
	}

	/// <summary>
	/// Unlike frame updates and ticks, these notifications also reach inactive behaviours, while
	/// pending ones are skipped.
	/// </summary>
	public void notifySaveGame()
	{
		onGameSave();
		
		// notify all
		foreach(GameBehaviour gb in listGb)
		{
			gb.onGameSave();
		}
	}
	
	public void notifyLoadGame()
	{
		onGameLoad();
		
		// notify all
		foreach(GameBehaviour gb in listGb)
		{
			gb.onGameLoad();
		}
	}
	
	public void notifyChangeScene()
	{		
		onSceneChange();
		
		// notify all
		foreach(GameBehaviour gb in listGb)
		{
			gb.onSceneChange();
		}
	}
	
	/// <summary>
	/// A timeScale of 0 freezes Time.time and deltaTime, which halts ticks, interval updates and
	/// the WaitForSeconds callbacks below.
	/// </summary>
	public void pauseGame()
	{
		isPaused = true;
		Time.timeScale = 0.0f;
		
		onPause();
		
		// notify all
		foreach(GameBehaviour gb in listGb)
		{
			gb.onGamePause();
		}
	}

	/// <summary>
	/// isPaused is cleared only after the callbacks, so they still see the game as paused.
	/// </summary>
	public void unpauseGame()
	{
		Time.timeScale = 1.0f;
		
		onUnpause();
		
		// notify all
		foreach(GameBehaviour gb in listGb)
		{
			gb.onGameUnpause();
		}
		
		isPaused = false;
	}
	
	public bool isGamePaused()
	{
		return isPaused;
	}
	
	public static void setRunUpdate(bool b)
	{
		runUpdate = b;
	}
	
	/// <summary>
	/// Searches pending behaviours before live ones and returns the first persistent match, or
	/// null. Reading ID generates it for any persistent behaviour that has none yet.
	/// </summary>
	public static GameBehaviourPersistent findPersistentById(string id)
	{
		// init
		foreach(GameBehaviour gb in listGbNeedInit)
		{
			if(gb.isPersistent() == true)
			{
				if(gb.asPersistent().ID == id)
				{
					return gb.asPersistent();
				}
			}
		}
		
		// run
		foreach(GameBehaviour gb in listGb)
		{
			if(gb.isPersistent() == true)
			{
				if(gb.asPersistent().ID == id)
				{
					return gb.asPersistent();
				}
			}
		}

		return null;
	}
	
	public virtual void onFrame() {}
	public virtual void onGameTick() {}
	public virtual void onPause() {}
	public virtual void onUnpause() {}
	public virtual void onGameSave() {}
	public virtual void onGameLoad() {}
	public virtual void onSceneChange() {}

	// allow a cb to happen next from the end of frame
	public void invokeCallbackEndOfFrame(CallbackVoid cb)
	{
		StartCoroutine(doInvokeCallbackEndOfFrame(cb));
	}
	protected IEnumerator doInvokeCallbackEndOfFrame(CallbackVoid cb)
	{
		yield return new WaitForEndOfFrame();
		cb();
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so the callback also waits out a pause.
	/// </summary>
	public void invokeCallbackVoid(float delay, CallbackVoid cb)
	{
		StartCoroutine(doInvokeCallbackVoid(delay, cb));
	}
	protected IEnumerator doInvokeCallbackVoid(float delay, CallbackVoid cb)
	{
		yield return new WaitForSeconds(delay);
		cb();
	}

	public void invokeCallbackGameObject(float delay, CallbackGameObject cb, GameObject obj)
	{
		StartCoroutine(doInvokeCallbackGameObject(delay, cb, obj));
	}
	protected IEnumerator doInvokeCallbackGameObject(float delay, CallbackGameObject cb, GameObject obj)
	{
		yield return new WaitForSeconds(delay);
		cb(obj);
	}

	/// <summary>
	/// DEVICE_GEN ends as DEVICE_GEN6 on every path here; only TEGRA_LEVEL varies, set on Android
	/// when the upper-cased graphics device name matches. The checks run in priority order: 256 MB
	/// or less of graphics memory gives 3, then an OpenGL ES 2 version string gives 4, then a
	/// specific device name gives 5, and anything else gives 6.
	/// </summary>
	public static void detectDeviceGen()
	{
		DEVICE_GEN = DEVICE_GEN6;

		if(Application.platform == RuntimePlatform.Android)
		{
			string gfxDevice = SystemInfo.graphicsDeviceName.ToUpper();
			string device = SystemInfo.deviceModel.ToUpper();
			string glVersion = SystemInfo.graphicsDeviceVersion.ToUpper();

			// TEGRA check			
			if(gfxDevice.Contains("TEGRA"))
			{
				if(SystemInfo.graphicsMemorySize <= 256)
				{
					TEGRA_LEVEL = 3;
				}
				else if(glVersion.Contains("OPENGL ES 2"))
				{
					TEGRA_LEVEL = 4;
				}
				else if(gfxDevice.Contains("SHIELD TABLET"))
				{
					TEGRA_LEVEL = 5;
				}
				else
				{
					TEGRA_LEVEL = 6;
				}
			}
		}
		
		if(Application.isEditor == true)
		{
			DEVICE_GEN = DEVICE_GEN6;
		}
		
		print("Device GEN: "+DEVICE_GEN);
	}
	
	// ANDROID
	public void initSocial()
	{
		Social.localUser.Authenticate(ProcessAuthentication);
	}

	/// <summary>
	/// Success marks social features active only outside the editor; failure always marks them
	/// inactive.
	/// </summary>
	void ProcessAuthentication(bool success)
	{
		if(success == true)
		{
			if(Application.isEditor == false)
			{
				Debug.Log ("Social user Authenticated");
				AchievementMgr.isSocialActive = true;
			}
		} 
		else 
		{
			AchievementMgr.isSocialActive = false;
			Debug.Log ("Failed to authenticate");
		}
	}	
	// END ANDROID
}
