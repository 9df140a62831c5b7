// Stand-in for UnityEngine.Mesh (the Unity engine cannot be had here): vertex, colour, uv and triangle arrays as
// set, with real bounds; nothing is drawn.
using System;

namespace UnityEngine
{
	public class Mesh : Object
	{
		private Vector3[] meshVertices = new Vector3[0];
		private Vector2[] meshUv = new Vector2[0];
		private Color[] meshColors = new Color[0];
		private int[][] subMeshes = new int[][] { new int[0] };
		private Bounds meshBounds;

		/// <summary>The mesh filter that made this mesh as its own copy (see MeshFilter.mesh).</summary>
		internal MeshFilter ownerFilter;

		public Mesh()
		{
			name = "";
		}

		internal Mesh copy()
		{
			Mesh m = new Mesh();
			m.name = name + " Instance";
			m.meshVertices = (Vector3[])meshVertices.Clone();
			m.meshUv = (Vector2[])meshUv.Clone();
			m.meshColors = (Color[])meshColors.Clone();
			m.subMeshes = new int[subMeshes.Length][];
			for(int i = 0; i < subMeshes.Length; i++) {
				m.subMeshes[i] = (int[])subMeshes[i].Clone();
			}
			m.meshBounds = meshBounds;
			return m;
		}

		private static T[] copyOf<T>(T[] a)
		{
			return a == null ? new T[0] : (T[])a.Clone();
		}

		/// <summary>Setting the vertices recalculates the bounds, as in Unity.</summary>
		public Vector3[] vertices
		{
			get { return copyOf(meshVertices); }
			set
			{
				meshVertices = copyOf(value);
				RecalculateBounds();
			}
		}

		public Vector2[] uv
		{
			get { return copyOf(meshUv); }
			set { meshUv = copyOf(value); }
		}

		public Color[] colors
		{
			get { return copyOf(meshColors); }
			set { meshColors = copyOf(value); }
		}

		/// <summary>All sub-meshes' triangles; setting it makes a single sub-mesh.</summary>
		public int[] triangles
		{
			get
			{
				int n = 0;
				foreach(int[] s in subMeshes) {
					n += s.Length;
				}
				int[] all = new int[n];
				int o = 0;
				foreach(int[] s in subMeshes) {
					Array.Copy(s, 0, all, o, s.Length);
					o += s.Length;
				}
				return all;
			}
			set
			{
				int[] t = copyOf(value);
				if(checkTriangles(t)) {
					subMeshes = new int[][] { t };
				}
			}
		}

		public int subMeshCount
		{
			get { return subMeshes.Length; }
			set
			{
				if(value < 0) {
					throw new ArgumentException("subMeshCount can not be negative");
				}
				int[][] next = new int[value][];
				for(int i = 0; i < value; i++) {
					next[i] = i < subMeshes.Length ? subMeshes[i] : new int[0];
				}
				subMeshes = next;
			}
		}

		public Bounds bounds
		{
			get { return meshBounds; }
			set { meshBounds = value; }
		}

		// As Unity: bad triangles are reported and not taken.
		private bool checkTriangles(int[] t)
		{
			if(t.Length % 3 != 0) {
				Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
				return false;
			}
			foreach(int i in t) {
				if(i < 0 || i >= meshVertices.Length) {
					Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices. IndexCount: "
						+ t.Length + ", VertexCount: " + meshVertices.Length);
					return false;
				}
			}
			return true;
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			if(submesh < 0 || submesh >= subMeshes.Length) {
				throw new ArgumentException("SetTriangles: sub-mesh " + submesh + " out of range (" + subMeshes.Length + ")");
			}
			int[] t = copyOf(triangles);
			if(checkTriangles(t)) {
				subMeshes[submesh] = t;
			}
		}

		/// <summary>Empties the mesh's arrays.</summary>
		public void Clear()
		{
			meshVertices = new Vector3[0];
			meshUv = new Vector2[0];
			meshColors = new Color[0];
			subMeshes = new int[][] { new int[0] };
			meshBounds = new Bounds(Vector3.zero, Vector3.zero);
		}

		/// <summary>Bounds of the vertices (in the mesh's own space).</summary>
		public void RecalculateBounds()
		{
			if(meshVertices.Length == 0) {
				meshBounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Vector3 min = meshVertices[0];
			Vector3 max = meshVertices[0];
			foreach(Vector3 v in meshVertices) {
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			meshBounds = new Bounds((min + max) * 0.5f, max - min);
		}
	}
}
