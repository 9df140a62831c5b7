using UnityEngine;

/// <summary>
/// One slice of a MeshTrail ribbon: the top (p1) and bottom (p2) points and the trail time at
/// which they were sampled.
/// </summary>
public class TrailSection
{
	public Vector3 p1;
	public Vector3 p2;
	public float time;
}
