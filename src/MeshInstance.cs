using UnityEngine;

/// <summary>
/// One placed copy of a detail pack's source mesh (a tuft of grass, a stone): which mesh, where,
/// how turned and how large.
/// </summary>
public class MeshInstance
{
	public int meshIndex;
	public Vector3 pos;
	public Quaternion rot;
	public float scale;

	public MeshInstance(int meshIndex, Vector3 pos, Quaternion rot, float scale)
	{
		this.meshIndex = meshIndex;
		this.pos = pos;
		this.rot = rot;
		this.scale = scale;
	}
}
