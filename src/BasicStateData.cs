/// <summary>
/// Per-state settings given by a spawner: for the state, the range it works in (how near an enemy
/// must come for guard, patrol and wander, how far to roam for wander) when above 0.
/// </summary>
[System.Serializable]
public class BasicStateData
{
	public ActorState.StateId stateId;
	public float range;
}
