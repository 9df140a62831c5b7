using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds a clip that moves an object from where it is through key poses at given times; it can
/// play it at once and wait for the end.
/// </summary>
public class EvtCreateMultiAnimation : CutSceneEvent {
	protected string animName;
	protected GameObject objToAnimate;
	protected bool autoPlay;
	protected bool waitTilComplete;
	protected List<MultiAnimInfo> listAnimInfo = new List<MultiAnimInfo>();

	public EvtCreateMultiAnimation() {
	}

	public static EvtCreateMultiAnimation create(string animName, GameObject objToAnimate, bool autoPlay, bool waitTilComplete) {
		EvtCreateMultiAnimation evt = (EvtCreateMultiAnimation) ScriptableObject.CreateInstance(typeof(EvtCreateMultiAnimation));
		evt.animName = animName;
		evt.objToAnimate = objToAnimate;
		evt.autoPlay = autoPlay;
		evt.waitTilComplete = waitTilComplete;
		evt.listAnimInfo = new List<MultiAnimInfo>();
		return evt;
	}

	public void addDestKey(GameObject objDest, float time) {
		listAnimInfo.Add(new MultiAnimInfo(objDest.transform, time));
	}

	public override void onActivate(CutScene cs) {
		// The keys start at the object's pose when this step runs, not when the scene began.
		if (objToAnimate.GetComponent<Animation>() == null) {
			objToAnimate.AddComponent<Animation>();
		}
		EvtWaitForTap.createAnimation(objToAnimate, animName, listAnimInfo);
		if (autoPlay) {
			objToAnimate.GetComponent<Animation>().Play(animName);
		}
		if (!autoPlay || !waitTilComplete) {
			setComplete();
		}
	}

	public override void onUpdate(CutScene cs) {
		if (!objToAnimate.GetComponent<Animation>().IsPlaying(animName)) {
			setComplete();
		}
	}
}
