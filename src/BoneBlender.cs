/*
 * Holds a skinned mesh's bones at a captured pose and blends back to the live animation. Each
 * LateUpdate, after animation has been applied, it pulls every bone toward its snapshot by weight,
 * and animateBlend fades that weight from 1 down to zero over a given time.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoneBlender : MonoBehaviour
{
	protected BoneSnapshot[] snapshots;
	public float weight = 1;

	protected float duration;
	protected float timeElapsed = 0;
	protected bool blendOut = false;

	/// <summary>
	/// Snapshots the optional root body first, then every renderer bone. Must run before the first
	/// LateUpdate with weight above zero, since pose reads the array.
	/// </summary>
	public void setMesh (SkinnedMeshRenderer rend, Rigidbody rootBody)
	{
		List<Transform> list = new List<Transform> ();

		if (rootBody != null) {
			// add the root body
			list.Add(rootBody.transform);
		}
		foreach (Transform t in rend.bones) {
			list.Add (t);
		}

		int i = 0;
		snapshots = new BoneSnapshot[list.Count];
		foreach (Transform t in list) {
			snapshots [i] = new BoneSnapshot (t);
			++i;
		}
	}

	public void captureSnapshot ()
	{
		for (int i = 0; i < snapshots.Length; ++i) {
			snapshots [i].capture ();
		}
	}

	public void setBlend (float weight)
	{
		this.weight = weight;

		this.blendOut = false;
	}

	public void animateBlend (float duration)
	{
		this.weight = 1;
		this.timeElapsed = 0;
		this.duration = duration;

		this.blendOut = true;
	}

	void LateUpdate ()
	{
		if (weight > 0) {
			pose ();
			// At weight 1 this rotation stays put; at 0.5 it moves halfway toward identity.
			transform.localRotation = Quaternion.Slerp (transform.localRotation, Quaternion.identity, 1 - weight); // *slight* binding pose rotation correction

			if (blendOut) {
				timeElapsed += Time.deltaTime;
				// Linear fade: with a duration of 0.5, weight is 0.5 after 0.25 seconds. It may
				// end slightly below zero, which stops posing from the next frame.
				weight = 1f - timeElapsed / duration;
			}
		} else {
			timeElapsed = 0;
		}
	}

	protected void pose ()
	{
		for (int i = 0; i < snapshots.Length; ++i) {
			snapshots [i].pose (weight);
		}
	}
}
