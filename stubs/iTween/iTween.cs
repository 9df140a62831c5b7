// Stand-in for iTween, the tweening plug-in (the plug-in cannot be had here): only the camera fade the game
// uses. CameraFadeAdd makes the fade object (a GUITexture, clear); CameraFadeTo tweens its alpha to "amount" over
// "time" seconds after "delay" (scaled game time, or real time with "ignoretimescale"), with iTween's default
// ease (easeOutExpo; "easetype" "linear" for a straight line), sending "onstart" when the tween starts and
// "oncomplete" when it ends to their "...target" GameObjects (default: the fade object) with their "...params".
// The tween is an iTween component on the fade object, run by its Update; a new fade replaces a running one.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private static GameObject cameraFade;

	private Hashtable args;
	private float delay;
	private float duration;
	private float targetAlpha;
	private float startAlpha;
	private bool linear;
	private bool realTime;
	private bool running;
	private bool stopped;
	private float waited;
	private float elapsed;
	private float lastRealTime;

	/// <summary>A Hashtable of the name/value pairs; null (with an error) for an odd number of arguments.</summary>
	public static Hashtable Hash(params object[] args)
	{
		if(args == null || args.Length % 2 != 0) {
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		Hashtable table = new Hashtable(args.Length / 2);
		for(int i = 0; i < args.Length; i += 2) {
			table.Add(args[i], args[i + 1]);
		}
		return table;
	}

	/// <summary>Makes the camera fade object: a clear GUITexture of the texture at the depth; null when one is
	/// already there, as in iTween.</summary>
	public static GameObject CameraFadeAdd(Texture2D texture, int depth)
	{
		if(cameraFade) {
			return null;
		}
		cameraFade = new GameObject("iTween Camera Fade");
		cameraFade.transform.position = new Vector3(0.5f, 0.5f, depth);
		GUITexture gt = cameraFade.AddComponent<GUITexture>();
		gt.texture = texture;
		gt.color = new Color(0.5f, 0.5f, 0.5f, 0f);
		return cameraFade;
	}

	/// <summary>Tweens the camera fade's alpha (see the top of this file).</summary>
	public static void CameraFadeTo(Hashtable args)
	{
		if(!cameraFade) {
			Debug.LogError("iTween Error: You must first add a camera fade object with CameraFadeAdd() before atttempting to use camera fading.");
			return;
		}
		if(args == null) {
			return;
		}
		foreach(iTween old in cameraFade.GetComponents<iTween>()) {
			old.stopped = true;
			Destroy(old);
		}
		iTween tween = cameraFade.AddComponent<iTween>();
		tween.args = args;
		tween.targetAlpha = number(args, "amount", 0f);
		tween.duration = number(args, "time", 1f);
		tween.delay = number(args, "delay", 0f);
		tween.realTime = args.Contains("ignoretimescale") && args["ignoretimescale"] is bool && (bool)args["ignoretimescale"];
		tween.linear = args.Contains("easetype") && args["easetype"] != null && args["easetype"].ToString() == "linear";
		tween.lastRealTime = Time.realtimeSinceStartup;
	}

	private static float number(Hashtable args, string key, float fallback)
	{
		if(!args.Contains(key) || args[key] == null) {
			return fallback;
		}
		return System.Convert.ToSingle(args[key]);
	}

	private float alpha
	{
		get { return GetComponent<GUITexture>().color.a; }
		set
		{
			GUITexture gt = GetComponent<GUITexture>();
			Color c = gt.color;
			c.a = value;
			gt.color = c;
		}
	}

	private void Update()
	{
		if(stopped || args == null) {
			return;
		}
		float dt;
		if(realTime) {
			dt = Time.realtimeSinceStartup - lastRealTime;
			lastRealTime = Time.realtimeSinceStartup;
		} else {
			dt = Time.deltaTime;
		}
		if(!running) {
			waited += dt;
			if(waited < delay) {
				return;
			}
			running = true;
			startAlpha = alpha;
			callBack("onstart");
			if(stopped) {
				return;
			}
			dt = 0f;
		}
		elapsed += dt;
		float p = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
		alpha = ease(startAlpha, targetAlpha, p);
		if(p >= 1f) {
			stopped = true;
			alpha = targetAlpha;
			callBack("oncomplete");
			Destroy(this);
		}
	}

	private float ease(float from, float to, float p)
	{
		if(linear) {
			return from + (to - from) * p;
		}
		// iTween's default ease, easeOutExpo.
		return (to - from) * (-Mathf.Pow(2f, -10f * p) + 1f) + from;
	}

	private void callBack(string kind)
	{
		if(!args.Contains(kind) || !(args[kind] is string)) {
			return;
		}
		GameObject target = args.Contains(kind + "target") ? args[kind + "target"] as GameObject : gameObject;
		if(target == null) {
			return;
		}
		if(args.Contains(kind + "params")) {
			target.SendMessage((string)args[kind], args[kind + "params"], SendMessageOptions.DontRequireReceiver);
		} else {
			target.SendMessage((string)args[kind], SendMessageOptions.DontRequireReceiver);
		}
	}
}
