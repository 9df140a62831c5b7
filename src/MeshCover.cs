/*
 * Scatters prefab instances over the surface of a target renderer. createMeshCover splits the
 * target's bounds into square cells and raycasts inside each cell. A point is kept if the ray hits
 * the target, the texel under it passes colorThreshold and the surface is flat enough, and its
 * position, normal and a random prefab index are stored in a CoverArea. At runtime a coroutine
 * calls updateCover, which enables cells near the actor and disables far ones. Objects freed by
 * disabled cells go into objWaiting, are reused first by createPrefab, and any left over go back
 * to ObjectPoolMgrTemp. The EDIT methods change stored points in place and do not touch objects
 * already spawned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CoverArea
{
	public bool isAreaEnabled;
	public Vector3 center;
	/// <summary>
	/// pos, normal and prefabIndex are parallel arrays, and every method that edits them keeps the
	/// three the same length.
	/// </summary>
	public Vector3[] pos;
	public Vector3[] normal;
	public byte[] prefabIndex;

	private List<GameObject> listObjects = new List<GameObject>();

	public float distance { get; set; }

	public void addObject(GameObject obj)
	{
		listObjects.Add(obj);
	}

	/// <summary>
	/// Moves the spawned objects into listSave rather than destroying them, so the caller decides
	/// whether they are reused or pooled.
	/// </summary>
	public void clear(List<GameObject> listSave)
	{
		listSave.AddRange(listObjects);
		listObjects.Clear();
	}

}

public class MeshCover : GameBehaviour
{
	public Renderer target;
	public bool enableEditing;

	public float randomOffsetXZ = 0.3f;
	public float areaSize = 10.0f;
	public float density = 2.5f;
	public int percentChance = 40;
	public Color colorThreshold = new Vector4(0, 1, 0, 1);
	public float distance = 25;
	public float detailLevel = 1.0f;
	public int coverObjectLayer = 16;
	public float maxSlope = 0.75f;
	public GameObject[] prefab;

	public Vector3 lastMousePos { get; set; }

	public CoverArea[] area;

	protected Vector3[] prefabAngles;
	protected Vector3 lastPos;
	protected float fDetail;
	protected float fDetailIncrement;

	protected List<CoverArea> listActivate = new List<CoverArea>();
	protected List<CoverArea> listDeactivate = new List<CoverArea>();
	protected List<GameObject> objWaiting = new List<GameObject>();

	void Awake()
	{
		GameMgr.registerGameBehaviour(this);
		prefabAngles = new Vector3[prefab.Length];
		for (int i = 0; i < prefabAngles.Length; ++i)
		{
			prefabAngles[i] = prefab[i].transform.eulerAngles;
		}
		// The detail setting's enum value is scaled by 0.15 and later clamped to 0..1 to become
		// the per-point spawn increment.
		detailLevel = (int)MyGameMgr.detailLevel * 0.15f;
	}

	void OnEnable()
	{
		if (GameMgr.instance == null)
			return;
		// Without GameMgr.instance the update coroutine is not started, so nothing spawns.
		StartCoroutine(doCoverUpdate());
	}

	public override void onSceneChange()
	{
		for (int a = 0; a < area.Length; ++a)
		{
			if (area[a].isAreaEnabled)
			{
				deactivateCoverArea(area[a]);
			}
		}
	}

	public void createMeshCover()
	{
		List<CoverArea> listArea = new List<CoverArea>();

		Bounds bounds = target.bounds;
		// Rays start 50 units above the bounds and reach 100 units, so surfaces lower than
		// bounds.max.y - 50 are missed.
		float yOffset = bounds.max.y + 50.0f;

		for (float x = bounds.min.x; x < bounds.max.x; x += areaSize)
		{
			for (float z = bounds.min.z; z < bounds.max.z; z += areaSize)
			{
				Vector3 vStartClipTest = new Vector3(x + areaSize * 0.5f, yOffset, z + areaSize * 0.5f);

				RaycastHit hit;
				if (Physics.Raycast(new Ray(vStartClipTest, -Vector3.up), out hit, 100.0f))
				{
					// The cell center takes the hit height, so the distance checks in updateCover
					// measure to the surface.
					vStartClipTest.y = hit.point.y;

					CoverArea coverArea = new CoverArea();
					coverArea.center = vStartClipTest;

					createCoverArea(coverArea, yOffset, x, z, x + areaSize, z + areaSize);
					// Cells where no point passed the filters are dropped.
					if (coverArea.pos.Length > 0)
						listArea.Add(coverArea);
				}
			}
		}

		area = listArea.ToArray();
	}

	protected void createCoverArea(CoverArea area, float top, float minX, float minZ, float maxX, float maxZ)
	{
		List<Vector3> listPos = new List<Vector3>();
		List<Vector3> listNormal = new List<Vector3>();
		List<byte> listPrefab = new List<byte>();

		// GetPixelBilinear needs this texture to be readable.
		Texture2D tex = (Texture2D)target.sharedMaterial.mainTexture;

		RaycastHit hit;

		Vector3 pos = new Vector3();
		pos.y = top;

		for (float x = minX; x < maxX; x += density)
		{
			pos.x = x;
			// X jitter is applied once per column, so all points in a column share the same x
			// offset, while z is jittered per point.
			pos.x += Random.Range(-randomOffsetXZ, randomOffsetXZ);
			for (float z = minZ; z < maxZ; z += density)
			{
				pos.z = z;
				pos.z += Random.Range(-randomOffsetXZ, randomOffsetXZ);

				// The integer Random.Range gives 0..99, so percentChance 40 keeps about 40% of
				// candidates.
				if (Random.Range(0, 100) < percentChance)
				{
					if (Physics.Raycast(pos, -Vector3.up, out hit, 100))
					{
						if (hit.collider.gameObject == target.gameObject)
						{
							Color c = tex.GetPixelBilinear(hit.textureCoord.x, hit.textureCoord.y);
							// Every channel must be at least the threshold; the default (0,1,0,1)
							// keeps only texels whose green is 1.
							if (c.r >= colorThreshold.r && c.g >= colorThreshold.g && c.b >= colorThreshold.b)
							{
								byte prefabIndex = (byte)Random.Range(0, prefab.Length);
								Vector3 pos2 = new Vector3(pos.x, hit.point.y, pos.z);
								Vector3 normal2 = hit.normal;

								// The dot product is the cosine of the surface tilt, so 0.75
								// accepts slopes up to about 41 degrees.
								if (Vector3.Dot(Vector3.up, normal2) >= maxSlope)
								{
									listPos.Add(pos2);
									listNormal.Add(normal2);
									listPrefab.Add(prefabIndex);
								}
							}
						}
					}
				}
			}
		}
		area.pos = listPos.ToArray();
		area.normal = listNormal.ToArray();
		area.prefabIndex = listPrefab.ToArray();
		area.isAreaEnabled = false;
	}

	#region UPDATE
	/// <summary>
	/// Waits one frame first, then checks every 2 seconds and updates only after the actor has
	/// moved more than 2 units.
	/// </summary>
	protected IEnumerator doCoverUpdate()
	{
		yield return null;

		while (true)
		{
			if (Vector3.Distance(lastPos, PlayerInterface.instance.currentActor.myTransform.position) > 2.0f)
			{
				lastPos = PlayerInterface.instance.currentActor.myTransform.position;
				updateCover(PlayerInterface.instance.currentActor.myTransform.position);
			}

			yield return new WaitForSeconds(2.0f);
		}
	}

	public void updateCover(Vector3 sourcePos)
	{
		fDetailIncrement = Mathf.Clamp(detailLevel, 0.0f, 1.0f);

		if (Application.isEditor)
		{
		}

		// The thinning accumulator restarts on each update but carries across areas within one
		// update.
		fDetail = 0.0f;

		listDeactivate.Clear();
		listActivate.Clear();
		objWaiting.Clear();
		// If the actor is outside distance of the target's bounds (squared, e.g. 25 gives 625),
		// every enabled area is disabled without per-area checks.
		if (target.bounds.SqrDistance(sourcePos) >= distance * distance)
		{
			for (int a = 0; a < area.Length; ++a)
			{
				if (area[a].isAreaEnabled)
					listDeactivate.Add(area[a]);
			}
		}
		else
		{
			for (int a = 0; a < area.Length; ++a)
			{
				if (Vector3.Distance(sourcePos, area[a].center) < distance)
				{
					if (!area[a].isAreaEnabled)
					{
						listActivate.Add(area[a]);
					}
				}
				else
				{
					if (area[a].isAreaEnabled)
					{
						listDeactivate.Add(area[a]);
					}
				}
			}
		}

		// Deactivation runs before activation so freed objects in objWaiting can be reused by
		// createPrefab, and only those left unused are returned to the pool.
		foreach (CoverArea coverArea in listDeactivate)
		{
			deactivateCoverArea(coverArea);
		}

		foreach (CoverArea coverArea in listActivate)
		{
			activateCoverArea(coverArea);
		}

		foreach (GameObject obj in objWaiting)
		{
			ObjectPoolMgrTemp.instance.returnObject(obj);
		}
		objWaiting.Clear();
	}

	protected void activateCoverArea(CoverArea area)
	{
		for (int a = 0; a < area.pos.Length; ++a)
		{
			// With an increment of 0.4 the running sum goes 0.4, 0.8, 1.2 (spawn, 0.2), 0.6, 1.0
			// (spawn, 0.0), so 2 of every 5 points get an object.
			fDetail += fDetailIncrement;

			if (fDetail >= 1.0f)
			{
				fDetail -= 1.0f;

				area.addObject(createPrefab(prefab[(int)area.prefabIndex[a]], area.pos[a], area.normal[a], prefabAngles[(int)area.prefabIndex[a]]));
			}
		}

		area.isAreaEnabled = true;
	}

	protected void deactivateCoverArea(CoverArea area)
	{
		area.clear(objWaiting);
		area.isAreaEnabled = false;
	}

	protected GameObject createPrefab(GameObject prefab, Vector3 pos, Vector3 normal, Vector3 angles)
	{
		GameObject obj = null;
		// A waiting object is taken before asking the pool, and only objects taken from the pool
		// get their layer set here.
		if (objWaiting.Count > 0)
		{
			obj = objWaiting[0];
			objWaiting.RemoveAt(0);
		}
		else
		{
			obj = ObjectPoolMgrTemp.instance.retrieveAutoObject(prefab);
			GameUtil.setLayerRecursively(obj, coverObjectLayer);
		}

        rot = Quaternion.identity;
        rot = Quaternion.Euler(angles.x, Random.Range(0.0f, 360.0f), angles.z);
		// Keeps the prefab's own X and Z angles, adds a random yaw, and then tilts the result from
		// world up onto the surface normal.
		rot = Quaternion.FromToRotation(Vector3.up, normal) * rot;
		obj.transform.rotation = rot;

		obj.transform.position = pos;
		obj.transform.parent = this.transform;
		return obj;
	}

    Quaternion rot; // use only for creation so we aren't creating one per loop iteration
	#endregion

	#region EDIT
	public void removeHilighted()
	{
		Debug.Log("RemoveHilighted");

		List<int> remove = new List<int>();

		for (int a = 0; a < area.Length; ++a)
		{
			remove.Clear();
			for (int i = 0; i < area[a].pos.Length; ++i)
			{
				// Points within 2 units of lastMousePos are removed.
				if (Vector3.Distance(lastMousePos, area[a].pos[i]) < 2.0f)
					remove.Add(i);
			}

			if (remove.Count > 0)
			{
				Debug.Log("Remove Count: " + remove.Count);

				List<Vector3> newPos = new List<Vector3>();
				List<Vector3> newNormal = new List<Vector3>();
				List<byte> newPrefab = new List<byte>();

				for (int i = 0; i < area[a].pos.Length; ++i)
				{
					// The kept points are copied to all three lists in the same step so their
					// indices stay aligned.
					if (!remove.Contains(i))
					{
						newPos.Add(area[a].pos[i]);
						newNormal.Add(area[a].normal[i]);
						newPrefab.Add(area[a].prefabIndex[i]);
					}
				}

				area[a].pos = newPos.ToArray();
				area[a].normal = newNormal.ToArray();
				area[a].prefabIndex = newPrefab.ToArray();
			}
		}
	}

	public void addMesh(Vector3 pos, Vector3 normal)
	{
		// find matching area
		int areaIndex = -1;
		for (int a = 0; a < area.Length; ++a)
		{
			float that_minX = area[a].center.x - areaSize * 0.5f;
			float that_maxX = area[a].center.x + areaSize * 0.5f;
			float that_minZ = area[a].center.z - areaSize * 0.5f;
			float that_maxZ = area[a].center.z + areaSize * 0.5f;

			// The first area whose square of size areaSize around its center contains pos in XZ is
			// chosen; the lower edges are inclusive and the upper edges exclusive.
			if (pos.x >= that_minX && pos.x < that_maxX && pos.z >= that_minZ && pos.z < that_maxZ)
			{
				areaIndex = a;
				break;
			}
		}

		if (areaIndex < 0)
		{
			Debug.Log("Could not find area");
			return;
		}

		// add pos
		List<Vector3> posList = new List<Vector3>();
		posList.AddRange(area[areaIndex].pos);
		posList.Add(pos);
		area[areaIndex].pos = posList.ToArray();

		List<Vector3> normalList = new List<Vector3>();
		normalList.AddRange(area[areaIndex].normal);
		normalList.Add(normal);
		area[areaIndex].normal = normalList.ToArray();

		List<byte> prefabList = new List<byte>();
		prefabList.AddRange(area[areaIndex].prefabIndex);
		prefabList.Add((byte)Random.Range(0, prefab.Length));
		area[areaIndex].prefabIndex = prefabList.ToArray();
	}

	void OnDrawGizmosSelected()
	{
		if (!enabled) return;

		Gizmos.color = Color.white;

		for (int a = 0; a < area.Length; ++a)
		{
			Gizmos.DrawSphere(area[a].center, 1.0f);

			if (area[a].pos != null)
			{
				for (int i = 0; i < area[a].pos.Length; ++i)
				{
					Gizmos.DrawWireCube(area[a].pos[i], 0.5f * Vector3.one);
					Gizmos.DrawRay(area[a].pos[i], area[a].normal[i]);
				}
			}
		}
	}
	#endregion
}
