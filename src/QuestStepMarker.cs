/*
 * Pairs a scene name with an object name for QuestStep to find; a null scene matches any scene.
 */
using UnityEngine;

public class QuestStepMarker {
	public string sceneName;
	public string objName;
	public QuestStepMarker(string sceneName, string objName) {
		this.sceneName = sceneName;
		this.objName = objName;
	}
}
