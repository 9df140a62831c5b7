using UnityEngine;

/// <summary>
/// Base of GameModel. The model code (animator, myTransform, the combat sound pool ids, init and
/// the legacy Animation helpers) lives in ActorModelLegacy, so one class serves both.
/// </summary>
public class ActorModel : ActorModelLegacy
{
}
