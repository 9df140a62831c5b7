/*
 * A cut-scene event that shows txt in the cut-sequence GUI, optionally flies the main camera along
 * a built animation, and waits for a tap. It never completes on its own; only onContinue completes
 * it, and both onContinue and onDeactivate hide the text and the tagged GUI elements.
 */
using UnityEngine;
using System.Collections.Generic;

public class EvtWaitForTap : CutSceneEvent {
	protected string txt;
	protected string animName;
	/// <summary>
	/// Camera keyframes, one per addDestKey call, kept in the order added.
	/// </summary>
	protected List<MultiAnimInfo> listAnimInfo = new List<MultiAnimInfo>();

	public EvtWaitForTap() : base() {
	}

	public static EvtWaitForTap create(string txt, string animName) {
		EvtWaitForTap evt = (EvtWaitForTap) ScriptableObject.CreateInstance(typeof(EvtWaitForTap));
		evt.txt = txt;
		evt.animName = animName;
		evt.listAnimInfo = new List<MultiAnimInfo>();
		return evt;
	}

	/// <summary>
	/// Adds one keyframe: the camera reaches objDest's position and rotation at time seconds into
	/// the clip.
	/// </summary>
	public void addDestKey(GameObject objDest, float time) {
		listAnimInfo.Add(new MultiAnimInfo(objDest.transform, time));
	}

	public override void onActivate(CutScene cs) {
		SimpleGUI.instance.showElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);
		// The first argument is passed as an empty string and txt is the shown text.
		GuiCutSequence.instance.showText("", txt);

		// An Animation component must exist on the camera before a clip can be added and played.
		if (Camera.main.GetComponent<Animation>() == null) {
			Camera.main.gameObject.AddComponent<Animation>();
		}
		if (animName != null) {
			EvtWaitForTap.createAnimation(Camera.main.gameObject, animName, listAnimInfo);
			// ClampForever holds the camera at the final key after the clip ends.
			Camera.main.GetComponent<Animation>()[animName].wrapMode = WrapMode.ClampForever;
			Camera.main.GetComponent<Animation>().Play(animName);
		}
	}

	/// <summary>
	/// Left empty so the event stays active until onContinue is called.
	/// </summary>
	public override void onUpdate(CutScene cs) {
	}

	public override void onDeactivate(CutScene cs) {
		GuiCutSequence.instance.hideText();
		SimpleGUI.instance.hideElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);
	}

	/// <summary>
	/// Hides the same GUI as onDeactivate before completing, so the text is gone even if
	/// deactivation does not follow at once.
	/// </summary>
	public override void onContinue(CutScene cs) {
		GuiCutSequence.instance.hideText();
		SimpleGUI.instance.hideElementsWithTag(CutScene.TAG_GUI_CUT_SEQUENCE);
		setComplete();
	}

	/// <summary>
	/// Builds a legacy clip with a curve for each of the three position and four rotation
	/// components, then registers it on objToAnimate's Animation as animName. With one key at 3 s,
	/// each curve runs from the current value at 0 to the destination at 3.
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
	/// Creates one curve: a key at time 0 from the object's current transform, then one key per
	/// listAnimInfo entry at its time and value. An unknown property name produces a curve with no
	/// keys.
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
		// Weight 0 smooths each key's tangents so motion eases through the keys.
		for (int n = 0; n < animCurve.keys.Length; n++) {
			animCurve.SmoothTangents(n, 0);
		}
		// The empty path targets the Transform on the object that owns the Animation.
		clip.SetCurve(string.Empty, typeof(Transform), prop, animCurve);
	}	
}
