/// <summary>
/// State data that one NPC was given at spawn (e.g. its patrol route), used whenever it enters that
/// state without other data.
/// </summary>
public class CustomStateData
{
	public ActorState.StateId stateId;
	public ActorStateDataSimple data;

	public CustomStateData(ActorState.StateId stateId, ActorStateDataSimple data)
	{
		this.stateId = stateId;
		this.data = data;
	}
}
