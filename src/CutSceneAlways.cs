/*
 * A CutSceneSimple whose start check passes whenever cutSceneIsRunning is false, so the only
 * condition is that no cut scene is already running.
 */
using UnityEngine;

/*
==================
CutSceneAlways
==================
*/
[AddComponentMenu("CutScenes/CutSceneAlways")]
public class CutSceneAlways : CutSceneSimple
{
//  ==================================================
	public CutSceneAlways() { }
	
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
