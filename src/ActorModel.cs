using UnityEngine;

/// <summary>
/// Base of GameModel. The model code (animator, myTransform, the combat sound pool ids, init and
/// the legacy Animation helpers) lives in ActorModelLegacy, so one class serves both.
/// </summary>
public class ActorModel : ActorModelLegacy
{
	/// <summary>
	/// Also takes the model's animation set from the actor model data by the model's id, the name
	/// of the prefab it was made from (see GameActor.modelId): the sounds and moves that go with its
	/// animations, and its clips indexed by tag, whose timing (AnimConfig) the actions take.
	/// </summary>
	public override void init()
	{
		base.init();
		modelDef = ActorModelDefMgr.getActorModelDef(name.Replace("(Clone)", string.Empty));
		clearTagIndex();
		if(modelDef == null) {
			return;
		}
		foreach(AnimGroup animGroup in modelDef.dictAnimGroup.Values) {
			configureTagIndex(animGroup);
		}
		// The groups of a chain share their tags (one swing, then the other), so they add to the
		// tag rather than override it.
		foreach(AnimGroupChain animChain in modelDef.dictAnimGroupChain.Values) {
			foreach(AnimGroup animGroup in animChain.listAnimGroup) {
				foreach(AnimConfig animConfig in animGroup.listAnimConfig) {
					indexAnimConfig(animConfig);
				}
			}
		}
	}
}
