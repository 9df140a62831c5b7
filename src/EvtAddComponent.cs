using System;
using UnityEngine;

/// <summary>
/// Adds a script, named by its class name, to the object of that name.
/// </summary>
public class EvtAddComponent : CutSceneEvent {
	protected string objName;
	protected string compName;

	public EvtAddComponent() {
	}

	public static EvtAddComponent create(string objName, string compName) {
		EvtAddComponent evt = (EvtAddComponent) ScriptableObject.CreateInstance(typeof(EvtAddComponent));
		evt.objName = objName;
		evt.compName = compName;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		GameObject go = GameObject.Find(objName);
		if (go != null && Util.isValid(compName)) {
			// Game scripts first, then engine components.
			Type type = Type.GetType(compName);
			if (type == null) {
				type = typeof(Component).Assembly.GetType("UnityEngine." + compName);
			}
			if (type != null && typeof(Component).IsAssignableFrom(type)) {
				go.AddComponent(type);
			} else {
				Debug.Log("EvtAddComponent: no component type " + compName);
			}
		}
		setComplete();
	}
}
