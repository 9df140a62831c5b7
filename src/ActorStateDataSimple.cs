using UnityEngine;

/// <summary>
/// Settings a state is entered with: an optional target to go to or face, the range that counts as
/// arrived (or, for guarding, how far from the post), and a time to stay (0: no limit).
/// The base of the other state data kinds.
/// </summary>
[System.Serializable]
public class ActorStateDataSimple
{
	public Transform tTarget;
	public float range = 0;
	public float duration = 0;
}
