using UnityEngine;

/// <summary>
/// One key of a camera pan: the transform to be at and the time, in seconds from the start, to be there.
/// </summary>
public class MultiAnimInfo
{
	public Transform t;
	public float time;

	public MultiAnimInfo(Transform t, float time)
	{
		this.t = t;
		this.time = time;
	}
}
