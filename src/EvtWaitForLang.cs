/*
 * A cut-scene event that shows the GUI elements tagged guiTag, optionally flies the main camera
 * along a built animation, and holds the scene until other code sets the static isLangDone. On
 * completion it writes a PlayerPrefs flag, and on deactivation it hides the tagged elements again.
 */
using UnityEngine;
using System.Collections.Generic;

public class EvtWaitForLang : CutSceneEvent {
	public static bool isLangDone = false;
	protected string guiTag;
	protected string animName;
	/// <summary>
	/// Camera keyframes, one per addDestKey call, in the order they were added.
	/// </summary>
	protected List<MultiAnimInfo> listAnimInfo = new List<MultiAnimInfo>();

	public EvtWaitForLang() : base() {
	}

	public static EvtWaitForLang create(string guiTag, string animName) {
		EvtWaitForLang evt = (EvtWaitForLang) ScriptableObject.CreateInstance(typeof(EvtWaitForLang));
		evt.guiTag = guiTag;
		evt.animName = animName;
		evt.listAnimInfo = new List<MultiAnimInfo>();
		return evt;
	}

	/// <summary>
	/// Each call adds one keyframe: the camera reaches objDest's position and rotation at the given
	/// time in seconds.
	/// </summary>
	public void addDestKey(GameObject objDest, float time) {
		listAnimInfo.Add(new MultiAnimInfo(objDest.transform, time));
	}

	public override void onActivate(CutScene cs) {
		isLangDone = false;
		// Only elements with this tag are shown.
		SimpleGUI.instance.showOnlyElementsWithTag(guiTag);

		// The camera needs an Animation component before createAnimation can add a clip to it.
		if (Camera.main.GetComponent<Animation>() == null) {
			Camera.main.gameObject.AddComponent<Animation>();
		}
		if (animName != null) {
			EvtWaitForLang.createAnimation(Camera.main.gameObject, animName, listAnimInfo);
			// ClampForever keeps the camera on the last key once the clip ends, instead of looping
			// or snapping back.
			Camera.main.GetComponent<Animation>()[animName].wrapMode = WrapMode.ClampForever;
			Camera.main.GetComponent<Animation>().Play(animName);
		}
	}

	public override void onUpdate(CutScene cs) {		
		if (isLangDone) {
			// The flag is set to 1 only on completion, so a scene that is left early does not
			// record a choice.
			PlayerPrefs.SetInt(LanguageMgr.FLAG_PICKED_LANG, 1);
			setComplete();
		}
	}

	public override void onDeactivate(CutScene cs) {
		SimpleGUI.instance.hideElementsWithTag(guiTag);
	}

	/// <summary>
	/// Builds a legacy clip with one curve for each position and rotation component and adds it to
	/// objToAnimate's Animation under animName. With keys at 2 s and 5 s, each curve gets three
	/// keys: the current value at 0, then the two destinations.
	/// </summary>
	public static AnimationClip createAnimation(GameObject objToAnimate, string animName, List<MultiAnimInfo> listAnimInfo) {
		AnimationClip aniClip = new AnimationClip();
		aniClip.legacy = true;
		createCurveKeys(objToAnimate, aniClip, "localPosition.x", listAnimInfo);
		createCurveKeys(objToAnimate, aniClip, "localPosition.y", listAnimInfo);
		createCurveKeys(objToAnimate, aniClip, "localPosition.z", listAnimInfo);
		createCurveKeys(objToAnimate, aniClip, "localRotation.x", listAnimInfo);
		createCurveKeys(objToAnimate, aniClip, "localRotation.y", listAnimInfo);
		createCurveKeys(objToAnimate, aniClip, "localRotation.z", listAnimInfo);
		createCurveKeys(objToAnimate, aniClip, "localRotation.w", listAnimInfo);
		
		objToAnimate.GetComponent<Animation>().AddClip(aniClip, animName);
		
		return aniClip;
	}

	/// <summary>
	/// Fills one curve for the named property: a key at time 0 taken from the object's current
	/// transform, then one key per entry of listAnimInfo. Property names outside the seven listed
	/// leave the curve empty.
	/// </summary>
	protected static void createCurveKeys(GameObject objToAnimate, AnimationClip clip, string prop, List<MultiAnimInfo> listAnimInfo) {
		AnimationCurve animCurve = new AnimationCurve();
		Transform t = objToAnimate.transform;
		
		if (prop == "localPosition.x") {
			animCurve.AddKey(0, t.position.x);
			foreach (MultiAnimInfo mai in listAnimInfo) {
				animCurve.AddKey(mai.time, mai.t.position.x);
			}
		} else if (prop == "localPosition.y") {
			animCurve.AddKey(0, t.position.y);
			foreach (MultiAnimInfo mai in listAnimInfo) {
				animCurve.AddKey(mai.time, mai.t.position.y);
			}
		} else if (prop == "localPosition.z") {
			animCurve.AddKey(0, t.position.z);
			foreach (MultiAnimInfo mai in listAnimInfo) {
				animCurve.AddKey(mai.time, mai.t.position.z);
			}
		} else if (prop == "localRotation.x") {
			animCurve.AddKey(0, t.rotation.x);
			foreach (MultiAnimInfo mai in listAnimInfo) {
				animCurve.AddKey(mai.time, mai.t.rotation.x);
			}
		} else if (prop == "localRotation.y") {
			animCurve.AddKey(0, t.rotation.y);
			foreach (MultiAnimInfo mai in listAnimInfo) {
				animCurve.AddKey(mai.time, mai.t.rotation.y);
			}
		} else if (prop == "localRotation.z") {
			animCurve.AddKey(0, t.rotation.z);
			foreach (MultiAnimInfo mai in listAnimInfo) {
				animCurve.AddKey(mai.time, mai.t.rotation.z);
			}
		} else if (prop == "localRotation.w") {
			animCurve.AddKey(0, t.rotation.w);
			foreach (MultiAnimInfo mai in listAnimInfo) {
				animCurve.AddKey(mai.time, mai.t.rotation.w);
			}
		}
		// Tangents are smoothed at each key with weight 0, so the camera eases through the keys
		// instead of turning sharply.
		for (int n = 0; n < animCurve.keys.Length; n++) {
			animCurve.SmoothTangents(n, 0);
		}
		// An empty path binds the curve to the Transform of the object that holds the Animation.
		clip.SetCurve(string.Empty, typeof(Transform), prop, animCurve);
	}	
}
