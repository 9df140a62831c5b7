/*
 * A CutSceneSimple whose start check passes whenever cutSceneIsRunning is false, so the only
 * condition is that no cut scene is already running.
 */
using UnityEngine;

/*
==================
CutSceneMirror
==================
*/
[AddComponentMenu("CutScenes/CutSceneMirror")]
public class CutSceneMirror : CutSceneSimple
{
//  ==================================================
	public CutSceneMirror() { }
		
//  ==================================================
	public override bool shouldStart()
	{
		if (cutSceneIsRunning == false)
		{
		    return true;
		}
		return false;
	}
};
