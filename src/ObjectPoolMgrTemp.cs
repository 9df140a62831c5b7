/*
 * Keeps named pools of reusable GameObjects. Pools are created on demand from a prefab or a
 * Resources path. The manager hands out free instances and takes them back either at once or after
 * a delay. An instance counts as free only while it is inactive and parented under tPoolRoot;
 * retrieveObject and returnObject together keep that state. Delayed returns run as coroutines that
 * first stop particle emission and then return the object, and they are tracked in
 * listReturnPending. returnAllPending returns them all at once and bumps returnEpoch so the
 * coroutines still running give up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class ObjectPoolMgrTemp : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; the last manager to wake replaces any earlier one.
	/// </summary>
	public static ObjectPoolMgrTemp instance;

	/// <summary>
	/// Pools keyed by name; creating a pool under a name that already exists returns the existing
	/// pool.
	/// </summary>
	private Dictionary<string, ObjectPoolTemp> htPool = new Dictionary<string, ObjectPoolTemp>();
	/// <summary>
	/// Objects whose delayed return is still in progress; Contains checks keep each one listed at
	/// most once.
	/// </summary>
	protected List<GameObject> listReturnPending = new List<GameObject>();
	/// <summary>
	/// Bumped by returnAllPending. Each delayed-return coroutine captures it at start and does
	/// nothing further once it has changed.
	/// </summary>
	private int returnEpoch = 0;
	
	public Transform tPoolRoot;
	public GameObject[] prefabWarmup;

	private void Awake()
	{
		instance = this;
		
		// Reuses a root of this name already in the scene, otherwise creates one, then parents it
		// under this manager at zero local offset.
		GameObject foundRoot = GameObject.Find("_ObjectPoolTempRoot");
		if (foundRoot == null)
			foundRoot = new GameObject("_ObjectPoolTempRoot");
		tPoolRoot = foundRoot.transform;
		tPoolRoot.parent = transform;
		tPoolRoot.localPosition = Vector3.zero;
		tPoolRoot.localRotation = Quaternion.identity;
		
		StartCoroutine(doWarmup());
	}

	// used to "warm up" pool objects that are likely to have spikes when used for the first time
	private IEnumerator doWarmup()
	{
		// silence all sounds for the duration of warmup
		AudioListener.volume = 0f;

		// The yielded frames spread the work, so retrieval, the WarmupCam call, the returns and
		// the volume restore each happen on a later frame.
		yield return null;
		
		List<GameObject> listWarmup = new List<GameObject>();
		for (int popIndex = 0; popIndex < prefabWarmup.Length; ++popIndex)
		{
			// Retrieval creates an auto-expanding pool for any prefab that has none, so every
			// warmup prefab ends up pooled; each instance is parked at a fixed position.
			GameObject obj = retrieveAutoObject(prefabWarmup[popIndex]);
			obj.transform.position = new Vector3(0f, 4900f, 0f);
			listWarmup.Add(obj);
		}
		
		yield return null;
		
		WarmupCam.instance.warmUp();
		
		yield return null;
		
		foreach (GameObject obj in listWarmup)
			returnObject(obj);

		yield return null;
		
		// Volume is set to 1, not to whatever value it held before warmup.
		AudioListener.volume = 1f;
	}
	
	void OnDestroy()
	{
		clearAll();
	}

	/// <summary>
	/// Calls destroy on every pool and forgets them, so later retrievals build pools from scratch.
	/// </summary>
	public void clearAll()
	{
		foreach (ObjectPoolTemp pool in htPool.Values)
		{
			pool.destroy();
		}
		
		htPool.Clear();
	}

	public void returnAllPending()
	{
		// Non-null entries are copied first because returnObject removes from listReturnPending,
		// which cannot change while it is being enumerated. Destroyed objects compare equal to
		// null and are skipped.
		List<GameObject> list = new List<GameObject>();
		foreach (GameObject obj in listReturnPending)
		{
			if (obj != null)
				list.Add(obj);
		}
		
		foreach (GameObject obj in list)
		{
			returnObject(obj);
		}
		
		listReturnPending.Clear();
		// Example: an object is returned with a 2 second delay at epoch 0, then returnAllPending
		// runs at 1 second, returns it and sets the epoch to 1. At 2 seconds its coroutine sees 0
		// != 1 and leaves the object alone, even if it has been retrieved again meanwhile.
		++returnEpoch;
	}

	public ObjectPoolTemp createObjectPool(GameObject obj, int poolSize)
	{
		// The pool is keyed by the prefab's name, so two prefabs sharing a name share one pool.
		return createObjectPool(obj.name, obj, poolSize);
	}
	
	public ObjectPoolTemp createObjectPool(string poolName, GameObject obj, int poolSize)
	{
		return createObjectPool(poolName, obj, poolSize, null);
	}
	
	/// <summary>
	/// When the name already exists, the given prefab, size and initializer are ignored. Otherwise
	/// poolSize entries are added up front, and zero adds none.
	/// </summary>
	public ObjectPoolTemp createObjectPool(string poolName, GameObject obj, int poolSize, ObjectPoolEntryInitializer initializer)
	{
		if (hasPool(poolName))
		{
			ObjectPoolTemp poolPrev = htPool[poolName];
			return poolPrev;
		}

		ObjectPoolTemp pool = new ObjectPoolTemp(poolName, obj);
		pool.setInitializer(initializer);
		
		for (int tIndex = 0; tIndex < poolSize; ++tIndex)
		{
			pool.addObject();
		}
		

		htPool[poolName] = pool;

		return pool;
	}

	public ObjectPoolTemp createObjectPoolAuto(GameObject obj)
	{
		if (!hasPool(obj.name))
		{
			// A new auto pool starts with 3 entries and grows on demand; reset is called after
			// autoExpand is set.
			ObjectPoolTemp poolNew = createObjectPool(obj, 3);
			poolNew.autoExpand = true;
			poolNew.reset();
			return poolNew;
		}
		
		ObjectPoolTemp pool = getObjectPool(obj.name);

		return pool;
	}

	public bool hasPool(string poolName)
	{
		if (htPool.ContainsKey(poolName))
			return true;

		return false;
	}

	public ObjectPoolTemp getObjectPool(string poolName)
	{
		if (!hasPool(poolName))
			return null;
		
		return htPool[poolName];
	}

	public void ensurePool(GameObject prefab)
	{
		if (hasPool(prefab.name))
		{
			// An existing pool is switched to auto-expand but is not resized or reset.
			getObjectPool(prefab.name).autoExpand = true;
		}
		else
		{
			ObjectPoolTemp poolNew = ObjectPoolMgrTemp.instance.createObjectPool(prefab.name, prefab, 3);
			poolNew.autoExpand = true;
			poolNew.reset();
		}
	}

	public GameObject retrieveObject(string poolName)
	{
		if (!hasPool(poolName))
			return null;
		
		ObjectPoolTemp pool = htPool[poolName];

		foreach(ObjectPoolEntry entry in pool.list)
		{
			// A free entry is the first one that is both inactive and still under tPoolRoot. An
			// object that is still active, or inactive but not yet back under the root, is
			// skipped.
			if (!entry.obj.activeInHierarchy && entry.obj.transform.parent == tPoolRoot)
			{
				GameUtil.setActiveState(entry.obj, true);
				// Detaches the object to the scene root, then re-enables the particle emission
				// that delayed returns turn off, clearing old emitter particles first.
				entry.obj.transform.parent = null;

				ParticleEmitter[] childrenEmitters = entry.obj.GetComponentsInChildren<ParticleEmitter>();
				for (int index = 0; index < childrenEmitters.Length; ++index)
				{
					childrenEmitters[index].ClearParticles();
					childrenEmitters[index].emit = true;
				}
				
				ParticleSystem[] childrenSystems = entry.obj.GetComponentsInChildren<ParticleSystem>();
				for (int index = 0; index < childrenSystems.Length; ++index)
				{
					childrenSystems[index].enableEmission = true;
				}
				
				return entry.obj;
			}
		}
		
		// With no free entry, an auto-expanding pool adds one and returns its object. Otherwise
		// the caller gets null, just as for an unknown pool name.
		if (pool.autoExpand)
		{
			ObjectPoolEntry entry = pool.addObject();
			return entry.obj;
		}
		
		return null;
	}

	protected void clean(List<ObjectDead> list)
	{
		if (list == null)
		{
			return;
		}
	}
	
	public GameObject retrieveAutoObject(string poolName, GameObject prefab)
	{
		if (!hasPool(poolName))
		{
			// Pools made here start with a single entry and grow on demand.
			ObjectPoolTemp pool = createObjectPool(poolName, prefab, 1);
			pool.autoExpand = true;
			pool.reset();
		}
		
		return retrieveObject(poolName);
	}

	public GameObject retrieveAutoObject(GameObject prefab)
	{
		return retrieveAutoObject(prefab.name, prefab);
	}

	public GameObject retrieveAutoObject(string prefabName)
	{
		if (!hasPool(prefabName))
		{
			// The name serves both as a Resources path and as the pool key; a failed load is only
			// printed.
			GameObject prefab = Resources.Load(prefabName) as GameObject;
			if (prefab == null)
			{
				print ("failed to load auto object: " + prefabName);
			}
			
			ObjectPoolTemp pool = createObjectPool(prefabName, prefab, 1);
			pool.autoExpand = true;
			pool.reset();
		}
		
		return retrieveObject(prefabName);
	}

	public void resetPool(string poolName)
	{
		if (!hasPool(poolName))
			return;
		
		ObjectPoolTemp pool = htPool[poolName];
		pool.reset();
	}

	public GameObject retrieveStandaloneObject(string prefabName)
	{
		// Standalone pools sit under a prefixed name with no entries and only cache the loaded
		// prefab. Every call instantiates a fresh copy that is not added to the pool's entries.
		string standName = "_Standalone_" + prefabName;
		ObjectPoolTemp pool = null;
		if (!hasPool(standName))
		{
			GameObject prefab = Resources.Load(prefabName) as GameObject;
			if (prefab == null)
			{
				print ("failed to load standalone object: " + prefabName);
			}
			
			pool = createObjectPool(standName, prefab, 0);
			pool.reset();
		}
		else
		{
			pool = htPool[standName];
		}
		
		return Instantiate(pool.objSource) as GameObject;
	}

	public GameObject retrieveStandaloneObject(string prefabName, Vector3 pos, Quaternion rot)
	{
		string standName = "_Standalone_" + prefabName;
		ObjectPoolTemp pool = null;
		if (!hasPool(standName))
		{
			GameObject prefab = Resources.Load(prefabName) as GameObject;
			if (prefab == null)
			{
				print ("failed to load standalone object: " + prefabName);
			}
			
			pool = createObjectPool(standName, prefab, 0);
			pool.reset();
		}
		else
		{
			pool = htPool[standName];
		}
		
		// Same as the overload above, but the copy is placed at pos and rot.
		return Instantiate(pool.objSource, pos, rot) as GameObject;
	}

	public void turnOffEmmitters(GameObject obj, float delay)
	{
		// A positive delay defers the shutdown to a coroutine; zero or negative acts at once.
		if (delay > 0)
		{
			StartCoroutine(doTurnOffEmitters(obj, delay));
		}
		else 
		{
			GameUtil.disableAllParticleEffects(obj);
		}
	}

	protected IEnumerator doTurnOffEmitters(GameObject obj, float delay)
	{
		yield return new WaitForSeconds(delay);
		GameUtil.disableAllParticleEffects(obj);
	}

	public void returnObject(GameObject obj)
	{
		if (obj == null)
			return;

		// Parenting under tPoolRoot and deactivating together mark the object free for
		// retrieveObject.
		obj.transform.parent = tPoolRoot;
		GameUtil.setActiveState(obj, false);
		listReturnPending.Remove(obj);
	}

	public void returnObject(GameObject obj, float delay, float delayTurnOffEmitters)
	{
		// Listed so returnAllPending can finish the return early. Contains prevents a duplicate
		// entry, though each call still starts its own coroutine.
		if (!listReturnPending.Contains(obj))
			listReturnPending.Add(obj);

		StartCoroutine(returnPoolObject(obj, delay, delayTurnOffEmitters));
	}
	
	private IEnumerator returnPoolObject(GameObject objToReturn, float delay, float delayTurnOffEmitters)
	{
		int epoch = returnEpoch;
		// Detached at once, so the object keeps its world position instead of following its former
		// parent during the delay.
		objToReturn.transform.parent = null;
		
		if (delayTurnOffEmitters > 0f)
		{
			yield return new WaitForSeconds(delayTurnOffEmitters);
		}

		if (epoch != returnEpoch)
			yield break;

		ParticleEmitter[] emitters = objToReturn.GetComponentsInChildren<ParticleEmitter>();
		for (int index = 0; index < emitters.Length; ++index)
		{
			emitters[index].emit = false;
		}
		
		ParticleSystem[] pSystems = objToReturn.GetComponentsInChildren<ParticleSystem>();
		for (int index = 0; index < pSystems.Length; ++index)
		{
			pSystems[index].enableEmission = false;
		}
		
		// Timing counts from the call: with delay 3 and delayTurnOffEmitters 1, emission stops at
		// 1 second and the object returns at 3. If delay is not larger than delayTurnOffEmitters,
		// it returns right after emission stops.
		if (delay - delayTurnOffEmitters > 0f)
		{
			yield return new WaitForSeconds(delay - delayTurnOffEmitters);
		}
		
		if (epoch == returnEpoch)
			returnObject(objToReturn);
	}

	public void returnObjectSaveParent(GameObject obj, float delay, float delayTurnOffEmitters)
	{
		if (!listReturnPending.Contains(obj))
			listReturnPending.Add(obj);

		StartCoroutine(returnPoolObjectSaveParent(obj, delay, delayTurnOffEmitters));
	}
	
	/// <summary>
	/// Same as returnPoolObject, except the object keeps its parent until it is returned and so
	/// moves with that parent meanwhile.
	/// </summary>
	private IEnumerator returnPoolObjectSaveParent(GameObject objToReturn, float delay, float delayTurnOffEmitters)
	{
		int epoch = returnEpoch;
		if (delayTurnOffEmitters > 0f)
		{
			yield return new WaitForSeconds(delayTurnOffEmitters);
		}

		if (epoch != returnEpoch)
			yield break;

		ParticleEmitter[] emitters = objToReturn.GetComponentsInChildren<ParticleEmitter>();
		for (int index = 0; index < emitters.Length; ++index)
		{
			emitters[index].emit = false;
		}
		
		ParticleSystem[] pSystems = objToReturn.GetComponentsInChildren<ParticleSystem>();
		for (int index = 0; index < pSystems.Length; ++index)
		{
			pSystems[index].enableEmission = false;
		}
		
		if (delay - delayTurnOffEmitters > 0f)
		{
			yield return new WaitForSeconds(delay - delayTurnOffEmitters);
		}
		
		if (epoch == returnEpoch)
			returnObject(objToReturn);
	}

	public void returnObject(GameObject obj, float delay)
	{
		if (!listReturnPending.Contains(obj))
			listReturnPending.Add(obj);

		StartCoroutine(returnPoolObject(obj, delay));
	}

	private IEnumerator returnPoolObject(GameObject objToReturn, float delay)
	{
		int epoch = returnEpoch;
		// Plain delayed return that leaves particle emission alone; it too is skipped once the
		// epoch changes.
		objToReturn.transform.parent = null;
		
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		
		if (epoch == returnEpoch)
			returnObject(objToReturn);
	}

	/// <summary>
	/// Walks up the parent chain until a transform has no parent, and setting searching to true
	/// ends the loop. An object without a parent returns itself.
	/// </summary>
	public static GameObject findRootObject(GameObject obj)
	{
		Transform tRoot = obj.transform;
		bool searching = false;
		while (!searching)
		{
			if (tRoot.parent == null)
			{
				searching = true;
			}
			else
			{
				tRoot = tRoot.parent;
			}
		}
		
		return tRoot.gameObject;
	}

	/// <summary>
	/// Same walk as findRootObject, starting from a Transform.
	/// </summary>
	public static Transform findRootTransform(Transform tBase)
	{
		Transform tRoot = tBase;
		bool searching = false;
		while (!searching)
		{
			if (tRoot.parent == null)
			{
				searching = true;
			}
			else
			{
				tRoot = tRoot.parent;
			}
		}
		
		return tRoot;
	}
}
