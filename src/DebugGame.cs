/*
 * When a scene is played with no GameMgr instance, the component copies its inspector settings
 * into GameConfig's debug fields: start level, class, model, quest states, items and reputation,
 * plus the scene name and its own position and facing. After 100 frames it loads the StartGame
 * scene. QuestDebug holds one quest's id, active steps and completion flag for that list.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class QuestDebug
{
	public string questId;
	public string[] activeSteps;
	public bool isCompleted;
}

public class DebugGame : MonoBehaviour
{
	public int startLevel = 10;
	public string classId = "Warrior";
	public string modelName = "humanMale";
	public QuestDebug[] questDebugData;
	public string[] items;
	public int startReputation = 350;
	
	private int framecount;
	
	void Start()
	{
		if (GameMgr.instance == null)
		{
			GameConfig.DEBUG_GAME_START_SCENE = Application.loadedLevelName;
			GameConfig.DEBUG_GAME_START_POS = gameObject.transform.position;
			GameConfig.DEBUG_GAME_START_FACING = gameObject.transform.eulerAngles.y;
			GameConfig.DEBUG_GAME_START_LEVEL = startLevel;
			GameConfig.DEBUG_GAME_CLASS_ID = classId;
			GameConfig.DEBUG_GAME_MODEL_NAME = modelName;
			GameConfig.debugQuestData = questDebugData;
			GameConfig.debugItems = items;
			GameConfig.debugReputation = startReputation;

			// The listener is added only in the no-GameMgr branch.
			if (gameObject.GetComponent<AudioListener>() == null)
			{
				gameObject.AddComponent<AudioListener>();
			}
		}
		
		// Turn off this debug camera
		if (GetComponent<Camera>() != null)
		{
			GetComponent<Camera>().enabled = false;
		}
	}
	
	void Update()
	{
		if (GameMgr.instance == null)
		{
			framecount++;
			// The counter only advances while no GameMgr exists, and equality fires the load
			// exactly once even though counting continues.
			if (framecount == 100)
			{
				Application.LoadLevel("StartGame");
			}
		}
	}
	
	
	IEnumerator doStartDebug()
	{
		// Waits one second and then three more frames before loading StartGame.
		yield return new WaitForSeconds(1);
		
		yield return null;
		yield return null;
		yield return null;
		Application.LoadLevel("StartGame");
		
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		// Draws a green wire sphere of radius 1 at the object in the editor, marking the debug
		// start point.
		Gizmos.DrawWireSphere(transform.position, 1.0f);
	}
}
