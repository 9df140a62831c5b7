using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A square of a detail pack's quad tree (on the x/z plane). Inner nodes have four children; leaf
/// nodes hold mesh instances and, while active, the vertex colours of their built mesh (the alpha
/// is the fade).
/// </summary>
public class QuadNode
{
	/// <summary>
	/// Distance tests made by traverse since the pack was loaded; DetailPack logs it.
	/// </summary>
	public static int queryDistanceCalcs = 0;

	public Vector2 min;
	public float size;
	public int depth;
	public QuadNode[] children;
	public List<MeshInstance> listInstances = new List<MeshInstance>();
	public bool isActive;
	public Color[] colors = new Color[0];

	protected QuadTreeStream tree;

	public QuadNode(QuadTreeStream tree, Vector2 min, float size, int depth)
	{
		this.tree = tree;
		this.min = min;
		this.size = size;
		this.depth = depth;
	}

	public bool isLeaf()
	{
		return children == null;
	}

	/// <summary>
	/// Whether any part of the square lies within radius of pos on the x/z plane.
	/// </summary>
	public bool isInRange(Vector3 pos, float radius)
	{
		++queryDistanceCalcs;
		float dx = Mathf.Max(Mathf.Max(min.x - pos.x, 0.0f), pos.x - (min.x + size));
		float dz = Mathf.Max(Mathf.Max(min.y - pos.z, 0.0f), pos.z - (min.y + size));
		return dx * dx + dz * dz <= radius * radius;
	}

	/// <summary>
	/// Splits into four children while there are more than maxInstances instances and the depth
	/// allows, handing the instances down.
	/// </summary>
	public void split(int maxInstances, int maxDepth)
	{
		if (listInstances.Count <= maxInstances || depth >= maxDepth)
		{
			return;
		}
		float half = size * 0.5f;
		children = new QuadNode[4];
		for (int i = 0; i < 4; i++)
		{
			Vector2 childMin = new Vector2(min.x + (i % 2) * half, min.y + (i / 2) * half);
			children[i] = new QuadNode(tree, childMin, half, depth + 1);
		}
		foreach (MeshInstance mi in listInstances)
		{
			int ix = (mi.pos.x >= min.x + half) ? 1 : 0;
			int iz = (mi.pos.z >= min.y + half) ? 1 : 0;
			children[ix + iz * 2].listInstances.Add(mi);
		}
		listInstances.Clear();
		for (int i = 0; i < 4; i++)
		{
			children[i].split(maxInstances, maxDepth);
		}
	}

	public void setAlphaAll(float a)
	{
		for (int i = 0; i < colors.Length; i++)
		{
			colors[i].a = a;
		}
	}

	public void addAlphaAll(float a)
	{
		for (int i = 0; i < colors.Length; i++)
		{
			colors[i].a = Mathf.Min(colors[i].a + a, 1.0f);
		}
	}

	/// <summary>
	/// Builds the node's instances into one mesh in world space, one submesh per material. When
	/// fading in, the vertex colours start at the alpha set by setAlphaAll (0 on a first build).
	/// </summary>
	public void fillMesh(bool fadeIn, Material[] mat, MeshRenderer meshRenderer, Mesh mesh)
	{
		List<Vector3> listVerts = new List<Vector3>();
		List<Vector2> listUV = new List<Vector2>();
		int matCount = Mathf.Max(1, (mat != null) ? mat.Length : 1);
		List<int>[] listTris = new List<int>[matCount];
		for (int i = 0; i < matCount; i++)
		{
			listTris[i] = new List<int>();
		}

		foreach (MeshInstance mi in listInstances)
		{
			QuadTreeStream.SourceMesh src = tree.getSourceMesh(mi.meshIndex);
			if (src == null)
			{
				continue;
			}
			int baseIndex = listVerts.Count;
			for (int v = 0; v < src.vertices.Length; v++)
			{
				listVerts.Add(mi.pos + mi.rot * (src.vertices[v] * mi.scale));
				listUV.Add(v < src.uv.Length ? src.uv[v] : Vector2.zero);
			}
			List<int> tris = listTris[Mathf.Clamp(src.matIndex, 0, matCount - 1)];
			for (int t = 0; t < src.triangles.Length; t++)
			{
				tris.Add(baseIndex + src.triangles[t]);
			}
		}

		float alpha = 1.0f;
		if (fadeIn)
		{
			alpha = (colors.Length > 0) ? colors[0].a : 0.0f;
		}
		colors = new Color[listVerts.Count];
		for (int i = 0; i < colors.Length; i++)
		{
			colors[i] = new Color(1.0f, 1.0f, 1.0f, alpha);
		}

		mesh.Clear();
		mesh.vertices = listVerts.ToArray();
		mesh.uv = listUV.ToArray();
		mesh.colors = colors;
		mesh.subMeshCount = matCount;
		for (int i = 0; i < matCount; i++)
		{
			mesh.SetTriangles(listTris[i].ToArray(), i);
		}
		mesh.RecalculateBounds();
		if (mat != null)
		{
			meshRenderer.materials = mat;
		}
	}
}
