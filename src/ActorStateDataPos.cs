using UnityEngine;

/// <summary>
/// State data with a world position, e.g. where an NPC leaves the world or walks to.
/// </summary>
[System.Serializable]
public class ActorStateDataPos : ActorStateDataSimple
{
	public Vector3 pos1;
}
