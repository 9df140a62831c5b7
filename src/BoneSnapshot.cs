/*
 * Records one transform's local position and rotation and later lerps it back toward them; weight
 * 1 snaps fully, weight 0 leaves it unchanged.
 */
using UnityEngine;

public class BoneSnapshot
{
	private Transform t;

	private Vector3 pos;
	private Quaternion rot;

	public BoneSnapshot (Transform t)
	{
		this.t = t;
		capture ();
	}

	public void capture ()
	{
		pos = t.localPosition;
		rot = t.localRotation;
	}

	public void pose (float weight)
	{
		t.localPosition = Vector3.Lerp (t.localPosition, pos, weight);
		t.localRotation = Quaternion.Lerp (t.localRotation, rot, weight);
	}
}
