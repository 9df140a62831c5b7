// Stand-in for UnityEngine.Animator and AvatarIKGoal (the Unity engine cannot be had here): keeps the
// parameters set on it and the state each layer is in (Play and CrossFade switch at once: no transitions).
// A state's length is that of the controller's clip of the same name (0 without one); a state of no length is at
// normalized time 0 on the frame it starts and at 1 (finished) after. GetBoneTransform finds the child whose
// name ends with the bone's name. After the Update pass of every frame an enabled animator on an active object sends
// OnAnimatorMove to the enabled scripts on its object, as Unity does once it has evaluated the animation; with no
// clip curves applied there is no root motion of its own, so the script that takes the message moves the object.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// A struct, so that a copy made by Instantiate has its own.
		private struct LayerState
		{
			public int fullHash;
			public int shortHash;
			public float startNormalized;
			public float startedAt;
			public float length;
			public bool looping;
			public float weight;
		}

		private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		private readonly Dictionary<int, int> ints = new Dictionary<int, int>();
		private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
		private readonly Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();
		private readonly Dictionary<AvatarIKGoal, float> ikWeights = new Dictionary<AvatarIKGoal, float>();
		private readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();

		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		public bool applyRootMotion;

		private static readonly List<Animator> animators = new List<Animator>();

		static Animator()
		{
			Player.afterUpdate += sendAnimatorMove;
			Player.onReset += () => animators.Clear();
		}

		internal override void onAttached()
		{
			animators.Add(this);
		}

		internal override void onDestroyed()
		{
			animators.Remove(this);
		}

		private static void sendAnimatorMove()
		{
			foreach(Animator a in animators.ToArray()) {
				if(!a.isActiveAndEnabled) {
					continue;
				}
				foreach(Component c in a.gameObject.componentList.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if(b != null && b.isActiveAndEnabled) {
						Messages.call(b, "OnAnimatorMove");
					}
				}
			}
		}

		public int layerCount
		{
			get
			{
				int n = 1;
				foreach(int l in layers.Keys) {
					if(l + 1 > n) {
						n = l + 1;
					}
				}
				return n;
			}
		}

		// ---- hashing ----

		private static uint[] crcTable;

		/// <summary>A deterministic hash of the name (CRC-32 of its UTF-8 bytes).</summary>
		public static int StringToHash(string name)
		{
			if(crcTable == null) {
				uint[] t = new uint[256];
				for(uint n = 0; n < 256; n++) {
					uint c = n;
					for(int k = 0; k < 8; k++) {
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					}
					t[n] = c;
				}
				crcTable = t;
			}
			uint crc = 0xFFFFFFFFu;
			foreach(byte b in Encoding.UTF8.GetBytes(name ?? "")) {
				crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			}
			return unchecked((int)(crc ^ 0xFFFFFFFFu));
		}

		private static string layerName(int layer)
		{
			return layer == 0 ? "Base Layer" : "Layer " + layer;
		}

		// ---- parameters ----

		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { floats[id] = value; }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(StringToHash(name), value); }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { float f; return floats.TryGetValue(id, out f) ? f : 0f; }

		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public void SetInteger(int id, int value) { ints[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { int i; return ints.TryGetValue(id, out i) ? i : 0; }

		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { bools[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { bool b; return bools.TryGetValue(id, out b) && b; }

		public void SetTrigger(string name) { SetBool(name, true); }
		public void SetTrigger(int id) { SetBool(id, true); }
		public void ResetTrigger(string name) { SetBool(name, false); }
		public void ResetTrigger(int id) { SetBool(id, false); }

		// ---- states ----

		private AnimationClip clipFor(int shortHash)
		{
			if(runtimeAnimatorController == null || runtimeAnimatorController.animationClips == null) {
				return null;
			}
			foreach(AnimationClip c in runtimeAnimatorController.animationClips) {
				if(c != null && StringToHash(c.name) == shortHash) {
					return c;
				}
			}
			return null;
		}

		/// <summary>True for a state the controller has (one per clip) or one already played on that layer.</summary>
		public bool HasState(int layerIndex, int stateID)
		{
			if(runtimeAnimatorController != null && runtimeAnimatorController.animationClips != null) {
				foreach(AnimationClip c in runtimeAnimatorController.animationClips) {
					if(c != null && (StringToHash(c.name) == stateID || StringToHash(layerName(layerIndex) + "." + c.name) == stateID)) {
						return true;
					}
				}
			}
			LayerState s;
			return layers.TryGetValue(layerIndex, out s) && (s.fullHash == stateID || s.shortHash == stateID);
		}

		private void enter(int layer, int fullHash, int shortHash, float normalizedTime)
		{
			if(layer < 0) {
				layer = 0;
			}
			LayerState s;
			if(!layers.TryGetValue(layer, out s)) {
				s = new LayerState();
				s.weight = layer == 0 ? 1f : 0f;
			}
			s.fullHash = fullHash;
			s.shortHash = shortHash;
			s.startNormalized = float.IsInfinity(normalizedTime) || float.IsNaN(normalizedTime) ? 0f : normalizedTime;
			s.startedAt = Time.time;
			AnimationClip clip = clipFor(shortHash);
			s.length = clip == null ? 0f : clip.length;
			s.looping = clip != null && (clip.wrapMode == WrapMode.Loop || clip.wrapMode == WrapMode.PingPong);
			layers[layer] = s;
		}

		private void enter(string stateName, int layer, float normalizedTime)
		{
			string shortName = stateName;
			string fullName;
			int dot = stateName.LastIndexOf('.');
			if(dot >= 0) {
				shortName = stateName.Substring(dot + 1);
				fullName = stateName;
			} else {
				fullName = layerName(layer < 0 ? 0 : layer) + "." + stateName;
			}
			enter(layer, StringToHash(fullName), StringToHash(shortName), normalizedTime);
		}

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

		/// <summary>Switches the layer (-1: the base layer) to the state, at the normalized time given (else 0).</summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			enter(stateName, layer, normalizedTime);
		}

		public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			enter(layer, stateNameHash, stateNameHash, normalizedTime);
		}

		public void CrossFade(string stateName, float transitionDuration) { CrossFade(stateName, transitionDuration, -1, float.NegativeInfinity); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { CrossFade(stateName, transitionDuration, layer, float.NegativeInfinity); }

		/// <summary>Switches to the state at once (no transition here).</summary>
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
		{
			enter(stateName, layer, normalizedTime);
		}

		public void CrossFade(int stateNameHash, float transitionDuration) { CrossFade(stateNameHash, transitionDuration, -1, float.NegativeInfinity); }
		public void CrossFade(int stateNameHash, float transitionDuration, int layer) { CrossFade(stateNameHash, transitionDuration, layer, float.NegativeInfinity); }
		public void CrossFade(int stateNameHash, float transitionDuration, int layer, float normalizedTime)
		{
			enter(layer, stateNameHash, stateNameHash, normalizedTime);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.stateSpeed = 1f;
			LayerState s;
			if(!layers.TryGetValue(layerIndex, out s)) {
				return info;
			}
			info.fullHash = s.fullHash;
			info.shortHash = s.shortHash;
			info.stateLength = s.length;
			info.looping = s.looping;
			float elapsed = (Time.time - s.startedAt) * speed;
			if(s.length > 0f) {
				float n = s.startNormalized + elapsed / s.length;
				info.normalized = n;
			} else {
				info.normalized = Time.time > s.startedAt ? System.Math.Max(s.startNormalized, 1f) : s.startNormalized;
			}
			return info;
		}

		/// <summary>The state being moved to; there are no transitions here, so an empty one.</summary>
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo();
		}

		/// <summary>False: Play and CrossFade switch states at once here.</summary>
		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
			LayerState s;
			layers.TryGetValue(layerIndex, out s);
			s.weight = weight;
			layers[layerIndex] = s;
		}

		public float GetLayerWeight(int layerIndex)
		{
			LayerState s;
			return layers.TryGetValue(layerIndex, out s) ? s.weight : (layerIndex == 0 ? 1f : 0f);
		}

		// ---- bones and IK ----

		/// <summary>The child (at any depth) whose name ends with the bone's name, e.g. "mixamorig:RightHand";
		/// null when there is none.</summary>
		public Transform GetBoneTransform(HumanBodyBones humanBoneId)
		{
			return findBone(transform, humanBoneId.ToString());
		}

		private static Transform findBone(Transform t, string bone)
		{
			if(t == null) {
				return null;
			}
			for(int i = 0; i < t.childCount; i++) {
				Transform c = t.GetChild(i);
				if(c.name.EndsWith(bone, System.StringComparison.OrdinalIgnoreCase)) {
					return c;
				}
			}
			for(int i = 0; i < t.childCount; i++) {
				Transform found = findBone(t.GetChild(i), bone);
				if(found != null) {
					return found;
				}
			}
			return null;
		}

		public void SetIKPositionWeight(AvatarIKGoal goal, float value)
		{
			ikWeights[goal] = value;
		}

		public float GetIKPositionWeight(AvatarIKGoal goal)
		{
			float w;
			return ikWeights.TryGetValue(goal, out w) ? w : 0f;
		}

		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition)
		{
			ikPositions[goal] = goalPosition;
		}

		public Vector3 GetIKPosition(AvatarIKGoal goal)
		{
			Vector3 p;
			return ikPositions.TryGetValue(goal, out p) ? p : Vector3.zero;
		}
	}

	public enum AvatarIKGoal
	{
		LeftFoot = 0,
		RightFoot = 1,
		LeftHand = 2,
		RightHand = 3
	}
}
