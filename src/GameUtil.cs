/*
 * Static helpers for Unity scene objects that keep no state of their own and act only on the
 * objects passed in. They cover finding objects in a hierarchy by exact or partial name, switching
 * lights, particle emission and trail renderers under a root, changing activation, making random
 * values, converting units, printing a hierarchy, and building a simple move-and-rotate animation
 * clip at run time. disableByName chains FindFromBase into setActiveState.
 */
using UnityEngine;

using System;
using System.Text;

public class GameUtil{
	public static GameObject FindFromBase(GameObject baseObj, string objName){
		if(baseObj == null) return null;
		// Passing true for includeInactive makes the search visit inactive objects too. The root's
		// own Transform is included, so baseObj can match its own name. When names repeat, the
		// first match in traversal order is returned.
		Component[] comps = baseObj.GetComponentsInChildren(typeof(Transform), true);
		for(int i=0; i<comps.Length; i++){
			GameObject g = comps[i].gameObject;
			if(g.name == objName)
				return g;
		}
		return null;
	}
	
	public static Transform FindTFromBase(GameObject baseObj, string objName){
		if(baseObj == null) return null;
		Component[] comps = baseObj.GetComponentsInChildren(typeof(Transform), true);
		for(int i=0; i<comps.Length; i++){
			GameObject g = comps[i].gameObject;
			if(g.name == objName)
				return g.transform;
		}
		return null;
	}
	
	public static GameObject FindFromBaseWildcard(GameObject baseObj, string objName){
		Component[] comps = baseObj.GetComponentsInChildren(typeof(Transform), true);
		for(int i=0; i<comps.Length; i++){
			GameObject g = comps[i].gameObject;
			// The match is a case-sensitive substring test, so "Wheel" matches "FrontWheel_L". An
			// empty objName matches the first object visited, which is the root.
			if(g.name.Contains(objName))
				return g;
		}
		return null;
	}
	
	public static Transform FindTFromBaseWildcard(GameObject baseObj, string objName){
		Component[] comps = baseObj.GetComponentsInChildren(typeof(Transform), true);
		for(int i=0; i<comps.Length; i++){
			GameObject g = comps[i].gameObject;
			if(g.name.Contains(objName))
				return g.transform;
		}
		return null;
	}
	
	public static void setLayerRecursively(GameObject objBase, int layer){
		objBase.layer = layer;
		KGFUtility.SetLayerRecursively(objBase, layer);
	}
	
	public static GameObject createTrackNode(Vector3 pos){
		return createTrackNode("TrackNodeGame", pos);
	}
	
	public static GameObject createTrackNode(string name, Vector3 pos){
		GameObject g = new GameObject(name);
		g.transform.position = pos;
		// The other overload calls this one with the default name "TrackNodeGame".
		g.AddComponent(typeof(TrackNode));
		return g;
	}
	
	public static void enableAllLights(GameObject objRoot){
		if(objRoot == null) return;
		// Without an includeInactive argument, lights on inactive children are not found and keep
		// their current enabled state.
		Light[] arrLights = objRoot.GetComponentsInChildren<Light>();
		for(int i = 0; i < arrLights.Length; i++){
			arrLights[i].enabled = true;
		}
	}
	public static void disableAllLights(GameObject objRoot){
		if(objRoot == null) return;
		Light[] arrLights = objRoot.GetComponentsInChildren<Light>();
		for(int i = 0; i < arrLights.Length; i++){
			arrLights[i].enabled = false;
		}
	}
	public static void disableAllParticleEffects(GameObject objRoot){
		if(objRoot == null) return;
		ParticleEmitter[] arrPEM = objRoot.GetComponentsInChildren<ParticleEmitter>();
		for(int i = 0; i < arrPEM.Length; i++){
			arrPEM[i].emit = false;
		}
		ParticleSystem[] arrPES = objRoot.GetComponentsInChildren<ParticleSystem>();
		for(int i = 0; i < arrPES.Length; i++){
			arrPES[i].enableEmission = false;
		}
	}
	public static void enableAllParticleEffects(GameObject objRoot){
		if(objRoot == null) return;
		ParticleEmitter[] arrPEM = objRoot.GetComponentsInChildren<ParticleEmitter>();
		for(int i = 0; i < arrPEM.Length; i++){
			// Existing particles are cleared first, so emission restarts with none left alive.
			arrPEM[i].ClearParticles();
			arrPEM[i].emit = true;
		}
		ParticleSystem[] arrPES = objRoot.GetComponentsInChildren<ParticleSystem>();
		for(int i = 0; i < arrPES.Length; i++){
			arrPES[i].enableEmission = true;
			// Play is also called because turning emission on does not start a system that has
			// been stopped.
			arrPES[i].Play();
		}
	}
	public static void hideAllTrailRenderers(GameObject objRoot){
		if(objRoot == null) return;
		Component[] arrPEM = objRoot.GetComponentsInChildren(typeof(TrailRenderer));
		for(int i = 0; i < arrPEM.Length; i++){
			TrailRenderer rend = ((TrailRenderer)arrPEM[i]);
			// Setting time to 0 shortens the trail to nothing, and the object is moved to the
			// hidden layer. enableAllTrailRenderers only sets time back to 1 and leaves the layer
			// as it is.
			rend.time = 0;
			arrPEM[i].gameObject.layer = MyGameMgr.LAYER_HIDDEN;
		}
	}
	public static void enableAllTrailRenderers(GameObject objRoot){
		TrailRenderer[] arrPEM = objRoot.GetComponentsInChildren<TrailRenderer>();
		for(int i = 0; i < arrPEM.Length; i++){
			arrPEM[i].time = 1;
		}
	}
	public static void disableAllTrailRenderers(GameObject objRoot){
		TrailRenderer[] arrPEM = objRoot.GetComponentsInChildren<TrailRenderer>();
		for(int i = 0; i < arrPEM.Length; i++){
			arrPEM[i].time = 0;
		}
	}
	//Transform disabling
	public static void disableByName(GameObject objRoot, String name){
		if(objRoot == null) return;
		GameObject objFind = GameUtil.FindFromBase(objRoot, name);
		if(objFind != null){
			setActiveState(objFind, false);
		}
	}
	public static float convertRealToNormalized(float real, float length){
		// A zero length returns 0 instead of dividing. For example, real 5 with length 20 gives
		// 0.25.
		if(length == 0) return 0;
		return real / length;
	}
	public static float getRandomVariance(float baseVal, float variance){
		// variance is a fraction of baseVal, so base 100 with variance 0.2 gives a float between
		// 80 and 120.
		return UnityEngine.Random.Range((baseVal - variance * baseVal), (baseVal + variance * baseVal));
	}
	public static int getRandomOffset(int baseVal, int maxOffset){
		// The int overload of Random.Range excludes its max, so base 10 with offset 3 gives a
		// value from 7 to 12.
		return UnityEngine.Random.Range((baseVal - maxOffset), (baseVal + maxOffset));
	}
	
	public static Vector3 getRandomPosInBounds(Bounds b){
		float dx = UnityEngine.Random.Range(b.min.x, b.max.x);
		float dy = UnityEngine.Random.Range(b.min.y, b.max.y);
		float dz = UnityEngine.Random.Range(b.min.z, b.max.z);
		return new Vector3(dx,dy,dz);
	}
	
	public static void setActiveState(GameObject obj, bool b){
		if(b == true) obj.SetActive(true);
		else obj.SetActive(false);
	}
	
	public static void setActiveRecursively(Transform t, bool ac){
		// Every object in the subtree, visited depth first, ends up with the active state ac.
		t.gameObject.SetActive(ac);
		int numChildren = t.childCount;
		for(int i = 0; i < numChildren; i++){
			t.GetChild(i).gameObject.SetActive(ac);
			setActiveRecursively(t.GetChild(i), ac);
		}
	}
	
	public static void printHierarchy(Transform t){
		printHierarchy(t, false);
	}
	
	public static void printHierarchy(Transform t, bool excludeBips){
		// Printing happens only in debug builds.
		if(Debug.isDebugBuild == false) return;		
		StringBuilder sb = new StringBuilder();
		printHierarchy(excludeBips, sb, 0, t);
		Debug.Log(sb.ToString());
	}
	
	public static void printHierarchy(bool excludeBips, StringBuilder sb, int depth, Transform t){
		bool valid = true;
		// Any name containing "Bip" leaves out only its own line. Its children are still visited
		// and indented one level deeper.
		if(excludeBips == true && t.name.Contains("Bip")) valid = false;
		if(valid){
			for(int i = 0; i < depth; i++){
				sb.Append("\t");
			}
			sb.Append(t.name+"\n");
		}
		int numChildren = t.childCount;
		for(int i = 0; i < numChildren; i++){
			printHierarchy(excludeBips, sb, depth+1, t.GetChild(i));
		}
	}
	
	public static Vector2 getPosDeltaScreenPercent(Vector2 v){
		// Turns a pixel delta into a fraction of the screen: (192, 54) on a 1920x1080 screen gives
		// (0.1, 0.05).
		return new Vector2(v.x / Screen.width, v.y / Screen.height);
	}
	
	public static bool convertIntToBool(int n){
		// Any nonzero value counts as true.
		if(n == 0) return false;
		return true;
	}
	
	public static int convertBoolToInt(bool b){
		if(b) return 1;
		return 0;
	}
	
	public static void renderTexCapture(Camera cam, RenderTexture tex, Transform t, float height, float distance){
	}
	
	
	public static void createAnimation(string animName, float duration, GameObject objToAnimate, GameObject objDestination, bool autoPlay){
		if(objToAnimate.GetComponent<Animation>() == null){
			objToAnimate.AddComponent<Animation>();
		}
		
		// A clip is built only the first time a name is used. Later calls with the same name reuse
		// it and ignore any new duration or positions.
		if(objToAnimate.GetComponent<Animation>().GetClip(animName) == null){
			Transform tSource = objToAnimate.transform;
			Transform tTarget = objDestination.transform;
			AnimationClip clip = new AnimationClip();
			// The legacy Animation component only plays clips marked as legacy.
			clip.legacy = true;
			
			// Each curve eases from the source value at time 0 to the destination value at
			// duration. There is one curve per position axis and one per quaternion component.
			AnimationCurve aCurveX = AnimationCurve.EaseInOut(0, tSource.position.x, duration, tTarget.position.x);
			clip.SetCurve("", typeof(Transform), "localPosition.x", aCurveX);
			AnimationCurve aCurveY = AnimationCurve.EaseInOut(0, tSource.position.y, duration, tTarget.position.y);
			clip.SetCurve("", typeof(Transform), "localPosition.y", aCurveY);
			AnimationCurve aCurveZ = AnimationCurve.EaseInOut(0, tSource.position.z, duration, tTarget.position.z);
			clip.SetCurve("", typeof(Transform), "localPosition.z", aCurveZ);
			
			AnimationCurve aCurveRX = AnimationCurve.EaseInOut(0, tSource.rotation.x, duration, tTarget.rotation.x);
			clip.SetCurve("", typeof(Transform), "localRotation.x", aCurveRX);
			AnimationCurve aCurveRY = AnimationCurve.EaseInOut(0, tSource.rotation.y, duration, tTarget.rotation.y);
			clip.SetCurve("", typeof(Transform), "localRotation.y", aCurveRY);
			AnimationCurve aCurveRZ = AnimationCurve.EaseInOut(0, tSource.rotation.z, duration, tTarget.rotation.z);
			clip.SetCurve("", typeof(Transform), "localRotation.z", aCurveRZ);
			AnimationCurve aCurveRW = AnimationCurve.EaseInOut(0, tSource.rotation.w, duration, tTarget.rotation.w);
			clip.SetCurve("", typeof(Transform), "localRotation.w", aCurveRW);
			clip.wrapMode = WrapMode.Once;
			
			objToAnimate.GetComponent<Animation>().AddClip(clip, animName);
		}
		if(autoPlay == true) {
			// Time is reset to 0 so the clip replays from the start, and CrossFade then blends it
			// in.
			objToAnimate.GetComponent<Animation>()[animName].time = 0;
			objToAnimate.GetComponent<Animation>().CrossFade(animName);
		}
	}
}
