/// <summary>
/// Called by ActorModelLegacy when a queued animation has an AnimMove configured in the model's
/// ActorModelDef.
/// </summary>
public delegate void AnimationMoveHandler(AnimMove animMove);
