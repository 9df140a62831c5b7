/*
 * While the player's current actor stays inside this object's trigger, each physics step calls
 * checkShouldStart, so the scene can start whenever its check passes, not only on entry.
 */
using UnityEngine;

/*
==================
CutSceneSimpleContinuous
==================
*/
public class CutSceneSimpleContinuous : CutSceneSimple
{
//  ==================================================
	public CutSceneSimpleContinuous() { }
//  ==================================================

	private void OnTriggerStay(Collider other)
	{
		if (GameMgr.instance == null)
		{
		    return;
		}
		
		// Is this the player?
		if (other.gameObject != PlayerInterface.instance.currentActor.gameObject)
		{
		    return;
		}
		
		this.checkShouldStart();
	}
};
