using UnityEngine;

/// <summary>
/// A pooled object of a DetailPack that shows one quad tree node: its renderer and mesh, the node
/// it shows, and its fade state (0 free, 1 fading in, 2 shown).
/// </summary>
public class DetailPackInfo
{
	public GameObject obj;
	public MeshRenderer meshRenderer;
	public Mesh mesh;
	public QuadNode node;
	public int state;

	public DetailPackInfo(GameObject obj, MeshRenderer meshRenderer, Mesh mesh)
	{
		this.obj = obj;
		this.meshRenderer = meshRenderer;
		this.mesh = mesh;
	}

	/// <summary>
	/// Frees the object: no node, empty mesh, inactive.
	/// </summary>
	public void clear()
	{
		node = null;
		state = 0;
		mesh.Clear();
		obj.SetActive(false);
	}

	/// <summary>
	/// Takes the node to show; the object becomes active and starts fading in.
	/// </summary>
	public void setNode(QuadNode node)
	{
		this.node = node;
		state = 1;
		obj.SetActive(true);
	}
}
