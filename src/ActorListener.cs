/// <summary>
/// Receives what happens to a GameActor: its frame and interval updates, target changes and death.
/// </summary>
public interface ActorListener
{
	void onActorFrame(GameActor actor);
	void onActorUpdate(GameActor actor);
	void onActorTargetChanged(GameActor actor, GameActor previousTarget);
	void onDeath(GameActor actor);
}
