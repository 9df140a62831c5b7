/*
 * MeshRef pairs a GameObject with its Mesh and takes a copy of the mesh's vertex colors when it is
 * built. NodeStreamSorter orders transforms by the squared distance from their renderer bounds to
 * a fixed point, nearest first, and puts transforms without a renderer last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MeshRef
{
	public GameObject obj;
	public Mesh mesh;
	public Color[] colors;

	public MeshRef(GameObject obj, Mesh mesh)
	{
		this.obj = obj;
		this.mesh = mesh;
		colors = mesh.colors;
	}
}

public class NodeStreamSorter : IComparer<Transform>
{
	protected Vector3 pos;
	public NodeStreamSorter(Vector3 sortPos)
	{
		pos = sortPos;
	}

	public int Compare(Transform t1, Transform t2)
	{
		// Two transforms without a renderer compare equal, and one without a renderer sorts after
		// one that has it.
		if (t1.gameObject.GetComponent<Renderer>() == null)
		{
			if (t2.gameObject.GetComponent<Renderer>() == null)
				return 0;
			return 1;
		}

		if (t2.gameObject.GetComponent<Renderer>() == null)
			return -1;

		return t1.gameObject.GetComponent<Renderer>().bounds.SqrDistance(pos).CompareTo(t2.gameObject.GetComponent<Renderer>().bounds.SqrDistance(pos));
	}
}
