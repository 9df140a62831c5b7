/// <summary>
/// Where a cut scene is in its life: waiting to be started, running its events, or played out.
/// </summary>
public enum CutSceneState
{
	WAITING,	// may start when its start check passes
	RUNNING,	// its events are being played
	DONE,		// played; a scene sets WAITING again in onEndCutScene to be played once more
}
