using UnityEngine;

/// <summary>
/// A state of an NPC's behaviour, run by its ActorStateMgr, with the data it was entered with and
/// when.
/// </summary>
public class ActorState
{
	public enum StateId
	{
		GUARD,			// stays at its post, attacks enemies that come near
		PATROL,			// walks its route points, attacks enemies that come near
		ATTACK,			// chases its target and fights it
		GREET,			// turns to the player and talks
		MOVE_TO_POS,	// walks to a position and waits there
		EXIT_WORLD,		// walks to a position and leaves the world
		DEAD,
		NONE,
	}

	public StateId id;
	public ActorStateDataSimple data;
	public float timeEntered;

	public ActorState(StateId id, ActorStateDataSimple data)
	{
		this.id = id;
		this.data = data;
		this.timeEntered = Time.time;
	}

	public float getTimeInState()
	{
		return Time.time - timeEntered;
	}
}
