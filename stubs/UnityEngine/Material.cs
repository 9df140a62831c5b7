// Stand-in for UnityEngine.Material (the Unity engine cannot be had here): a shader and the named properties
// set on it (colors, floats, vectors, textures), kept as set; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		private readonly Dictionary<string, Vector2> texOffsets = new Dictionary<string, Vector2>();
		private readonly Dictionary<string, Vector2> texScales = new Dictionary<string, Vector2>();
		private int queue = -1;

		/// <summary>The renderer that made this material as its own copy (see Renderer.material).</summary>
		internal Renderer ownerRenderer;

		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader == null ? "" : shader.name;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			queue = source.queue;
			foreach(KeyValuePair<string, Color> kv in source.colors) colors[kv.Key] = kv.Value;
			foreach(KeyValuePair<string, float> kv in source.floats) floats[kv.Key] = kv.Value;
			foreach(KeyValuePair<string, Vector4> kv in source.vectors) vectors[kv.Key] = kv.Value;
			foreach(KeyValuePair<string, Texture> kv in source.textures) textures[kv.Key] = kv.Value;
			foreach(KeyValuePair<string, Vector2> kv in source.texOffsets) texOffsets[kv.Key] = kv.Value;
			foreach(KeyValuePair<string, Vector2> kv in source.texScales) texScales[kv.Key] = kv.Value;
		}

		/// <summary>The "_Color" property (white until set).</summary>
		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		/// <summary>The "_MainTex" property.</summary>
		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		/// <summary>The queue set on the material, else the shader's.</summary>
		public int renderQueue
		{
			get { return queue >= 0 ? queue : (shader == null ? 2000 : shader.renderQueue); }
			set { queue = value; }
		}

		public void SetColor(string propertyName, Color value)
		{
			colors[propertyName] = value;
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public void SetVector(string propertyName, Vector4 value)
		{
			vectors[propertyName] = value;
		}

		public void SetTexture(string propertyName, Texture value)
		{
			textures[propertyName] = value;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}
	}
}
