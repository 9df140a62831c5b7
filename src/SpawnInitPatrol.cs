/*
 * Gives each NPC it spawns this component's patrol data, queued for the NPC's patrol state, and
 * draws the patrol route as connected lines when selected in the editor.
 */
using UnityEngine;

public class SpawnInitPatrol : SpawnInitializer
{
	public	ActorStateDataPatrol	patrol;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	public override void onSpawn(GameActorNpc actorNpc)
	{
		actorNpc.getStateMgr().listCustomStateData.Add(new CustomStateData(ActorState.StateId.PATROL, patrol));
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
		for (int tag = 0;tag < patrol.tRoutePoints.Length-1;tag++)
			Gizmos.DrawLine(patrol.tRoutePoints[tag].transform.position,patrol.tRoutePoints[tag+1].transform.position);
	}

}
