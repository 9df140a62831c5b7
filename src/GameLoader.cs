using UnityEngine;

public class GameLoader : MonoBehaviour {
	
	protected int frameCount;
	public static bool capturePortrait;

	/// <summary>
	/// Play is frozen while the scene settles. Update restarts it a few frames later.
	/// </summary>
	void Awake()
	{
		// Disable the game during load.
		Time.timeScale = 0;
		GameMgr.setRunUpdate(false);
	}
	
	void Update()
	{
		frameCount++;
		
		// Garbage is cleared on frame 3 and play starts on frame 5, giving the loaded scene frames
		// to settle in between.
		if (frameCount == 3)
		{
			MyGameMgr.getInstance().disposeGarbage();
		}
		// Begin game.
		if (frameCount == 5)
		{
			Time.timeScale = 1;
			
			// Clear unused resources again.
			Resources.UnloadUnusedAssets();
			ObjectPoolMgrTemp.instance.clearAll();
			
			MyGameMgr.globalState = MyGameMgr.GlobalState.PLAY;
			GameMgr.setRunUpdate(true);
			
			WorldLightMgr.instance.worldLightMode = WorldLightMgr.WorldLightMode.OUTDOOR;
			// The menu left the camera free; play follows the player (Third, or Ride when riding).
			MyGameMgr.getInstance().popCameraMode();
			
			MyGameMgr.getInstance().loadScene(PlayerDataMgr.instance.currentScene);
		}
	}
}
