/*
 * Streams a pack of detail meshes around the current actor from a quad tree loaded from the
 * resource named by packName, at a density set by the game's detail setting. onUpdate queries the
 * tree near the actor, passing this object as the QuadTreeStreamHandler. onBecameActive fills a
 * pooled mesh object for each node, and onBecameInactive returns it. Pooled entries are free
 * whenever their GameObject is inactive. When fadeIn is set, new nodes start transparent and
 * onUpdateFaders raises their alpha on a timer. onGameInit at InitLevel.THREE must run first,
 * because it builds the tree and pool that every other method uses.
 */
using UnityEngine;
using System.Collections.Generic;

public class DetailPack : GameBehaviour
	, QuadTreeStreamHandler
{
	public string packName;
	public int objectLayer;
	public int meshesPerNode;
	public int totalMeshes;
	public int totalFileSize;
	public Material[] mat;

	public float detailLevel = 1.0f;
	public float activeRadius = 20.0f;
	public bool fadeIn = true;

	Vector3 posLastQuery;
	QuadTreeStream qst;
	List<DetailPackInfo> objPool;

	void Awake()
	{
		// Devices below DEVICE_GEN2 and the Very_Low setting get 0. That skips registration and
		// makes onGameInit destroy the object, and a setting not matched keeps the inspector
		// value.
		if (GameMgr.DEVICE_GEN < GameMgr.DEVICE_GEN2)
			detailLevel = 0.0f;
		else if (MyGameMgr.detailLevel == MyGameMgr.DetailLevel.Very_Low)
			detailLevel = 0.0f;
		else if (MyGameMgr.detailLevel == MyGameMgr.DetailLevel.Low)
			detailLevel = 0.2f;
		else if (MyGameMgr.detailLevel == MyGameMgr.DetailLevel.Medium)
			detailLevel = 0.4f;
		else if (MyGameMgr.detailLevel == MyGameMgr.DetailLevel.High)
			detailLevel = 0.7f;
		else if (MyGameMgr.detailLevel == MyGameMgr.DetailLevel.Very_High)
			detailLevel = 1.0f;
		Debug.Log("Detail PACK level: " + detailLevel);
		if (detailLevel > 0.0f)
			GameMgr.registerGameBehaviour(this, 2.0f);
	}

	public override void onGameInit(InitLevel level)
	{
		if (level == InitLevel.THREE)
		{
			if (detailLevel <= 0.0f)
			{
				Destroy(gameObject);
				return;
			}

			initQuadTree();
			onUpdate();
			if (fadeIn)
				InvokeRepeating("onUpdateFaders", 0.3f, 0.3f);
		}
	}

	public void initQuadTree()
	{
		objPool = new List<DetailPackInfo>();

		qst = new QuadTreeStream();
		// A position far from any real one makes the first onUpdate distance test pass, so a query
		// always runs at start.
		posLastQuery = new Vector3(-10000, -10000, -10000);
		qst.loadFromResourceFile(packName, detailLevel, fadeIn, this);
		qst.calcStats();

		print(qst.stats.ToString());
	}

	public void traverseAll(QuadTreeStreamHandler handler)
	{
		qst.traverse(handler, Vector3.zero, 999999.0f);
	}

	public List<DetailPackInfo> getObjectPool()
	{
		return objPool;
	}

	public override void onUpdate()
	{
		if (PlayerInterface.instance.currentActor == null) return;
		// The tree is queried again only after the actor has moved half the radius; with
		// activeRadius 20 that is 10 units.
		if (Vector3.Distance(posLastQuery, PlayerInterface.instance.currentActor.myTransform.position) < activeRadius * 0.5f)
			return;

		posLastQuery = PlayerInterface.instance.currentActor.myTransform.position;
		qst.traverse(this, PlayerInterface.instance.currentActor.myTransform.position, activeRadius);
		int activeCount = 0;
		foreach (DetailPackInfo pi in objPool)
		{
			if (pi.obj.activeInHierarchy)
				++activeCount;
		}
		Debug.Log("activeNode: " + activeCount + ", queryDistanceCalcs: " + QuadNode.queryDistanceCalcs);
	}

	/// <summary>
	/// Runs every 0.3 s; an entry in state 1 gains 0.05 alpha per tick, so going from 0 to 1 takes
	/// 20 ticks, about 6 seconds, before it moves to state 2.
	/// </summary>
	public void onUpdateFaders()
	{
		foreach (DetailPackInfo pi in objPool)
		{
			if (pi.obj.activeInHierarchy)
			{
				switch (pi.state)
				{
					case 1: // fade in
						// Fade progress is read from the first vertex color alone.
						if (pi.node.colors[0].a < 1.0f)
						{
							pi.node.addAlphaAll(0.05f);
							// Assigning the array back is what updates the mesh, since Mesh.colors
							// returns a copy.
							pi.mesh.colors = pi.node.colors;
						}
						else
							pi.state = 2;
						break;
				}
			}
		}
	}

	/// <summary>
	/// Reuses the first pooled entry whose object is inactive and grows the pool only when none is
	/// free, so the pool size tracks the most nodes active at once.
	/// </summary>
	public DetailPackInfo getNextDetailPackInfo()
	{
		foreach (DetailPackInfo pi in objPool)
		{
			if (!pi.obj.activeInHierarchy)
				return pi;
		}
		return createDetailPackInfo();
	}

	public DetailPackInfo createDetailPackInfo()
	{
		// create object and add to object pool
		GameObject obj = new GameObject("detailPackNode");
		obj.layer = objectLayer;
		MeshFilter mf = (MeshFilter)obj.AddComponent(typeof(MeshFilter));
		Mesh msh = mf.mesh;

		MeshRenderer mr = (MeshRenderer)obj.AddComponent(typeof(MeshRenderer));
		mr.castShadows = false; // don't cast shadows for whole packs of objects

		DetailPackInfo pi = new DetailPackInfo(obj, mr, msh);
		objPool.Add(pi);
		// A new entry is reset with the same clear call that onBecameInactive uses to release
		// entries.
		pi.clear();
		return pi;
	}

	public void onBecameActive(QuadNode node)
	{
		DetailPackInfo pi = getNextDetailPackInfo();
		pi.setNode(node);
		if (fadeIn)
			pi.node.setAlphaAll(0.0f);
		node.fillMesh(fadeIn, mat, pi.meshRenderer, pi.mesh);
	}

	public void onBecameInactive(QuadNode node)
	{
		// search for the node in the object pool and deactivate it
		foreach (DetailPackInfo pi in objPool)
		{
			// There is no break, so every pool entry bound to this node is released.
			if (pi.node == node)
			{
				pi.clear();
			}
		}
	}

	public void onMeshInstancesLoaded(MeshInstance[] meshInstances)
	{
	}
}
