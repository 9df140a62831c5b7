using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The quad tree of a detail pack, read from a binary resource (a TextAsset's bytes under
/// RESOURCE_BASE), with the pack's source meshes. traverse tells a handler which leaf nodes came
/// within a radius of a point and which left it.
/// File layout, little-endian: int version (1); int meshCount, then per mesh int vertexCount,
/// vertexCount times (3 floats position, 2 floats uv), int indexCount, that many int indices, int
/// material index; int instanceCount, then per instance int meshIndex, 3 floats position, 4 floats
/// rotation (x, y, z, w), float scale.
/// </summary>
public class QuadTreeStream
{
	public const int FILE_VERSION = 1;
	public static string RESOURCE_BASE = "detailpacks/";

	public class SourceMesh
	{
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;
		public int matIndex;
	}

	public class Stats
	{
		public int meshes;
		public int instances;
		public int nodes;
		public int leaves;
		public int depth;

		public override string ToString()
		{
			return "QuadTreeStream meshes: " + meshes + ", instances: " + instances + ", nodes: " + nodes + ", leaves: " + leaves + ", depth: " + depth;
		}
	}

	public int maxInstancesPerNode = 64;
	public int maxDepth = 8;
	public Stats stats = new Stats();

	protected List<SourceMesh> listMeshes = new List<SourceMesh>();
	protected List<MeshInstance> listInstances = new List<MeshInstance>();
	protected QuadNode root;

	/// <summary>
	/// Loads the pack, keeping an even share detailLevel (0 to 1) of its instances, and builds the
	/// tree. A missing resource gives an empty tree.
	/// </summary>
	public void loadFromResourceFile(string packName, float detailLevel, bool fadeIn, QuadTreeStreamHandler handler)
	{
		listMeshes.Clear();
		listInstances.Clear();
		root = null;
		QuadNode.queryDistanceCalcs = 0;

		TextAsset data = Resources.Load(RESOURCE_BASE + packName) as TextAsset;
		if (data == null || data.bytes == null || data.bytes.Length == 0)
		{
			Debug.Log("Detail pack not found: " + packName);
		}
		else
		{
			read(new BinaryReader(new MemoryStream(data.bytes)), detailLevel);
		}
		buildTree();
		if (handler != null)
		{
			handler.onMeshInstancesLoaded(listInstances.ToArray());
		}
	}

	protected void read(BinaryReader reader, float detailLevel)
	{
		int version = reader.ReadInt32();
		if (version != FILE_VERSION)
		{
			Debug.LogError("Detail pack version " + version + " is not " + FILE_VERSION);
			return;
		}
		int meshCount = reader.ReadInt32();
		for (int m = 0; m < meshCount; m++)
		{
			SourceMesh src = new SourceMesh();
			int vertexCount = reader.ReadInt32();
			src.vertices = new Vector3[vertexCount];
			src.uv = new Vector2[vertexCount];
			for (int v = 0; v < vertexCount; v++)
			{
				src.vertices[v] = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
				src.uv[v] = new Vector2(reader.ReadSingle(), reader.ReadSingle());
			}
			int indexCount = reader.ReadInt32();
			src.triangles = new int[indexCount];
			for (int t = 0; t < indexCount; t++)
			{
				src.triangles[t] = reader.ReadInt32();
			}
			src.matIndex = reader.ReadInt32();
			listMeshes.Add(src);
		}
		int instanceCount = reader.ReadInt32();
		for (int i = 0; i < instanceCount; i++)
		{
			int meshIndex = reader.ReadInt32();
			Vector3 pos = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
			Quaternion rot = new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
			float scale = reader.ReadSingle();
			// The golden-ratio sequence spreads the kept instances evenly over the file's order.
			if ((i * 0.618034f) % 1.0f < detailLevel)
			{
				listInstances.Add(new MeshInstance(meshIndex, pos, rot, scale));
			}
		}
	}

	protected void buildTree()
	{
		if (listInstances.Count == 0)
		{
			return;
		}
		Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
		Vector2 max = new Vector2(float.MinValue, float.MinValue);
		foreach (MeshInstance mi in listInstances)
		{
			min = new Vector2(Mathf.Min(min.x, mi.pos.x), Mathf.Min(min.y, mi.pos.z));
			max = new Vector2(Mathf.Max(max.x, mi.pos.x), Mathf.Max(max.y, mi.pos.z));
		}
		float size = Mathf.Max(Mathf.Max(max.x - min.x, max.y - min.y), 1.0f) + 0.01f;
		root = new QuadNode(this, min, size, 0);
		root.listInstances.AddRange(listInstances);
		root.split(maxInstancesPerNode, maxDepth);
	}

	public SourceMesh getSourceMesh(int index)
	{
		if (index < 0 || index >= listMeshes.Count)
		{
			return null;
		}
		return listMeshes[index];
	}

	public void calcStats()
	{
		stats = new Stats();
		stats.meshes = listMeshes.Count;
		stats.instances = listInstances.Count;
		countNodes(root);
	}

	protected void countNodes(QuadNode node)
	{
		if (node == null)
		{
			return;
		}
		stats.nodes++;
		stats.depth = Mathf.Max(stats.depth, node.depth);
		if (node.isLeaf())
		{
			stats.leaves++;
			return;
		}
		foreach (QuadNode child in node.children)
		{
			countNodes(child);
		}
	}

	/// <summary>
	/// Leaf nodes with instances that lie within radius of pos become active (handler told once),
	/// active ones that no longer do become inactive.
	/// </summary>
	public void traverse(QuadTreeStreamHandler handler, Vector3 pos, float radius)
	{
		traverse(root, handler, pos, radius, true);
	}

	protected void traverse(QuadNode node, QuadTreeStreamHandler handler, Vector3 pos, float radius, bool parentInRange)
	{
		if (node == null)
		{
			return;
		}
		bool inRange = parentInRange && node.isInRange(pos, radius);
		if (node.isLeaf())
		{
			if (inRange && node.isActive == false && node.listInstances.Count > 0)
			{
				node.isActive = true;
				handler.onBecameActive(node);
			}
			else if (inRange == false && node.isActive)
			{
				node.isActive = false;
				handler.onBecameInactive(node);
			}
			return;
		}
		foreach (QuadNode child in node.children)
		{
			traverse(child, handler, pos, radius, inRange);
		}
	}
}
