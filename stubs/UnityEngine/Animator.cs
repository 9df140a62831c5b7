// Stand-in for UnityEngine.Animator and AvatarIKGoal (the Unity engine cannot be had here): keeps the
// parameters set on it and the state each layer is in (Play and CrossFade switch at once: no transitions).
// A state's length is that of the controller's clip of the same name (0 without one). GetBoneTransform finds the child whose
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
			public float length;
		}

		private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
		private readonly Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();
		private readonly Dictionary<AvatarIKGoal, float> ikWeights = new Dictionary<AvatarIKGoal, float>();
		private readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();

		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;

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
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { float f; return floats.TryGetValue(id, out f) ? f : 0f; }

		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { bools[id] = value; }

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

		private void enter(int layer, int fullHash, int shortHash)
		{
			if(layer < 0) {
				layer = 0;
			}
			LayerState s;
			layers.TryGetValue(layer, out s);
			s.fullHash = fullHash;
			s.shortHash = shortHash;
			AnimationClip clip = clipFor(shortHash);
			s.length = clip == null ? 0f : clip.length;
			layers[layer] = s;
		}

		private void enter(string stateName, int layer)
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
			enter(layer, StringToHash(fullName), StringToHash(shortName));
		}

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }

		/// <summary>Switches the layer (-1: the base layer) to the state.</summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			enter(stateName, layer);
		}

		public void CrossFade(string stateName, float transitionDuration) { CrossFade(stateName, transitionDuration, -1, float.NegativeInfinity); }

		/// <summary>Switches to the state at once (no transition here).</summary>
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
		{
			enter(stateName, layer);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			LayerState s;
			if(!layers.TryGetValue(layerIndex, out s)) {
				return info;
			}
			info.fullHash = s.fullHash;
			info.stateLength = s.length;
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

		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition)
		{
			ikPositions[goal] = goalPosition;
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
