/*
 * Starts a coroutine that waits half a second for each entry in objRestoreMeshCollider, then
 * yields one more frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NodeRootInfo : MonoBehaviour
{
	public GameObject[] objRestoreMeshCollider;

	void Start()
	{
	}

	public void restoreColliders(NodeStream ns)
	{
		StartCoroutine(doRestoreColliders(ns));
	}

	IEnumerator doRestoreColliders(NodeStream ns)
	{
		for (int a = 0; a < objRestoreMeshCollider.Length; ++a)
		{
			yield return new WaitForSeconds(0.5f);
		}

		yield return null;
	}
}
