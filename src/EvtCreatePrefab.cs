using UnityEngine;

/// <summary>
/// Makes a copy of a prefab for the scene, named, placed and optionally in an Animator state. The
/// copy is tagged CutSceneObject, so CutSceneSimple removes it when the scene ends.
/// </summary>
public class EvtCreatePrefab : CutSceneEvent {
	public static string TAG_CUT_SCENE_OBJECT = "CutSceneObject";

	protected string objCreatedName;
	protected GameObject prefab;
	protected Vector3 pos;
	protected Quaternion rot;
	protected Transform tParent;
	protected string animatorStateName;

	public EvtCreatePrefab() {
	}

	public static EvtCreatePrefab create(string objCreatedName, GameObject prefab, Vector3 pos, Quaternion rot, Transform tParent, string animatorStateName) {
		EvtCreatePrefab evt = (EvtCreatePrefab) ScriptableObject.CreateInstance(typeof(EvtCreatePrefab));
		evt.objCreatedName = objCreatedName;
		evt.prefab = prefab;
		evt.pos = pos;
		evt.rot = rot;
		evt.tParent = tParent;
		evt.animatorStateName = animatorStateName;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		// No prefab (e.g. a model name Resources does not have) creates nothing.
		if (prefab != null) {
			GameObject go = (GameObject)Instantiate(prefab, pos, rot);
			if (Util.isValid(objCreatedName)) {
				go.name = objCreatedName;
			}
			go.tag = TAG_CUT_SCENE_OBJECT;
			if (tParent != null) {
				go.transform.parent = tParent;
			}
			if (Util.isValid(animatorStateName)) {
				Animator animator = go.GetComponentInChildren<Animator>();
				if (animator != null) {
					animator.Play(animatorStateName);
				}
			}
		} else {
			Debug.Log("EvtCreatePrefab: no prefab for " + objCreatedName);
		}
		setComplete();
	}
}
