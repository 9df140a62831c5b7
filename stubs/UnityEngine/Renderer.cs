// Stand-in for UnityEngine.Renderer and UnityEngine.Rendering.ShadowCastingMode (the Unity engine cannot be had
// here): nothing is drawn; holds the materials and switches, and gives the world bounds that the screen
// picture and the game's distance checks read.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool isEnabled = true;
		// Never changed in place (a new array on each change), so a clone made by Instantiate may share it.
		private Material[] shared = new Material[0];

		public bool receiveShadows = true;
		public UnityEngine.Rendering.ShadowCastingMode shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public bool castShadows
		{
			get { return shadowCastingMode != UnityEngine.Rendering.ShadowCastingMode.Off; }
			set { shadowCastingMode = value ? UnityEngine.Rendering.ShadowCastingMode.On : UnityEngine.Rendering.ShadowCastingMode.Off; }
		}

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set
			{
				Material[] next = shared.Length == 0 ? new Material[1] : (Material[])shared.Clone();
				next[0] = value;
				shared = next;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		/// <summary>This renderer's own copy of its first material (made on first read; a blank material
		/// when none was given, as Unity's default material).</summary>
		public Material material
		{
			get
			{
				Material[] next = shared.Length == 0 ? new Material[1] : (Material[])shared.Clone();
				next[0] = ownCopy(next[0]);
				shared = next;
				return next[0];
			}
			set { sharedMaterial = value; }
		}

		/// <summary>A copy of the array of this renderer's own material copies; assign the array back to change
		/// which materials the renderer uses.</summary>
		public Material[] materials
		{
			get
			{
				Material[] next = shared.Length == 0 ? new Material[1] : (Material[])shared.Clone();
				for(int i = 0; i < next.Length; i++) {
					next[i] = ownCopy(next[i]);
				}
				shared = next;
				return (Material[])next.Clone();
			}
			set { sharedMaterials = value; }
		}

		// Reading material(s) copies a shared material once (Unity's per-renderer instance), then keeps handing
		// back that copy.
		private Material ownCopy(Material m)
		{
			if(!ReferenceEquals(m, null) && ReferenceEquals(m.ownerRenderer, this)) {
				return m;
			}
			Material copy;
			if(ReferenceEquals(m, null)) {
				copy = new Material(Shader.Find("Standard"));
				copy.name = "Default-Material (Instance)";
			} else {
				copy = new Material(m);
				copy.name = m.name + " (Instance)";
			}
			copy.ownerRenderer = this;
			return copy;
		}

		/// <summary>The mesh whose bounds give this renderer's bounds, if any.</summary>
		internal virtual Mesh boundsMesh()
		{
			MeshFilter mf = gameObject == null ? null : gameObject.GetComponent<MeshFilter>();
			return mf == null ? null : mf.sharedMesh;
		}

		/// <summary>World axis-aligned bounds: the mesh's bounds carried through the transform; for a text the
		/// estimated box of its lines (see TextMesh); otherwise a box of the transform's scale around its
		/// position.</summary>
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				if(t == null) {
					return new Bounds(Vector3.zero, Vector3.zero);
				}
				Mesh m = boundsMesh();
				TextMesh tm = m == null ? gameObject.GetComponent<TextMesh>() : null;
				Vector3 lc, le;
				if(m != null) {
					Bounds lb = m.bounds;
					lc = lb.center;
					le = lb.extents;
				} else if(tm != null) {
					Bounds lb = tm.localBounds();
					lc = lb.center;
					le = lb.extents;
				} else {
					lc = Vector3.zero;
					le = new Vector3(0.5f, 0.5f, 0.5f);
				}
				return t.localBoxToWorld(lc, le);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off = 0,
		On = 1,
		TwoSided = 2,
		ShadowsOnly = 3
	}
}
