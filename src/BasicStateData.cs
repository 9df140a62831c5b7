/// <summary>
/// Per-state settings given by a spawner: for the state, the range it works in (how near an enemy
/// must come for guard and patrol) when above 0.
/// </summary>
[System.Serializable]
public class BasicStateData
{
	public ActorState.StateId stateId;
	public float range;
}
