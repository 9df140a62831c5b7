/*
 * On start, logs a build string, detects the device generation, picks a quality level and loads
 * the StartGame scene.
 */
using UnityEngine;

public class LogoInit : MonoBehaviour{
	private int frameCount = 0;

	void Awake(){
	}
	
	void Start () {
		Debug.Log("Loading version 2.41 build 18");
		GameMgr.detectDeviceGen();
		configureQualitySettings();
		Application.LoadLevel("StartGame");
		if(Application.platform != RuntimePlatform.Android){
		}
	}
	
	void Update () {
		frameCount++;
		if(frameCount == 5){
		}
	}
	
	void configureQualitySettings(){
		int level = 0;
		
		// Level 4 is chosen when TEGRA_LEVEL is 4 or more, otherwise level 3, so
		// QualitySettings.names needs at least five entries.
		if(GameMgr.TEGRA_LEVEL >= 4){
			level = 4;
		}else{
			level = 3;
		}
		MonoBehaviour.print("Setting quality level to index: "+level+", "+QualitySettings.names[level]);
		QualitySettings.SetQualityLevel(level, true);
	}
}
