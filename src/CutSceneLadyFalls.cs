/*
 * A CutSceneSimple that starts only when isStartConditionsMet passes; at the end it returns to
 * WAITING, empties both step lists and shows the game GUI.
 */
using UnityEngine;

/*
==================
CutSceneLadyFalls
==================
*/
[AddComponentMenu("CutScenes/CutSceneLadyFalls")]
public class CutSceneLadyFalls : CutSceneSimple
{
//  ==================================================
	public CutSceneLadyFalls() { }
	
//  ==================================================
	public override bool shouldStart()
	{
        return this.isStartConditionsMet();
	}

//  ==================================================
	protected override void onEndCutScene()
	{
		// No longer control the player's state
		this.state = CutSceneState.WAITING;
		
		// The base end handling is not called, so tagged objects stay and travelToLocId is not
		// used.
		this.listEvents.Clear();
		this.listFinalEvents.Clear();
		
		this.showGameGui();
	}
};
