using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Object pool entry.
/// Used by ObjectPool and ObjectPoolMgr to track an individual pooled item.
/// </summary>
public class ObjectPoolEntry {
	public GameObject obj = null;
	public PoolObject poolable = null;
	public bool sendNotifyMsg = false;
}

/// <summary>
/// Pairs a pool with one of its entries.
/// </summary>
public class ObjectDead {
	public ObjectPool pool = null;
	public ObjectPoolEntry entry = null;
}

/// <summary>
/// Object pool.
/// A collection of objects with the same prefab, where one or more instance
/// of the object may be active at any given time and inactive objects may
/// be retrieved otherwise.
/// </summary>
public class ObjectPool {
	public string poolName;
	public GameObject objSource;
	public List<ObjectPoolEntry> list = new List<ObjectPoolEntry>();
	/// <summary>
	/// Counts every addObject and is never decremented.
	/// </summary>
	public int totalSize = 0;
	/// <summary>
	/// When set, retrieveObject adds a new instance instead of returning null if none is free.
	/// </summary>
	public bool autoExpand = false;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ObjectPool"/> class.
	/// </summary>
	/// <param name="poolName">Pool name.</param>
	/// <param name="src">Original prefab of new object pool</param>
	public ObjectPool(string poolName, GameObject src) {
		this.poolName = poolName;
		this.objSource = src;
		this.autoExpand = false;
		
	}
	
	/// <summary>
	/// Adds an object to this object pool
	/// </summary>
	/// <returns>Pool entry of the added object</returns>
	public ObjectPoolEntry addObject() {
		ObjectPoolEntry ope = new ObjectPoolEntry();

		ope.obj = GameObject.Instantiate(this.objSource) as GameObject;
		
		/* rename to cut off obj path, so we can use the names to search for them
		 * in the hierarchy to turn them off */
		string objName = this.poolName;
		// Only the part before the first slash is cut: "a/b" becomes "b" and "a/b/c" becomes
		// "b/c".
		if (objName.Contains ("/")) {
			objName = objName.Substring (objName.IndexOf ("/") + 1);
		}
		ope.obj.name = objName;
		
		/* set parent */
		ope.obj.transform.parent = ObjectPoolMgr.instance.tPoolRoot;
		ope.poolable = ope.obj.GetComponent<PoolObject>();
		
		/* add to list, increase size counter */
		this.list.Add(ope);
		this.totalSize++;
		
		// initialize the object poolEntryInitializer, if any
		if (this.myInitializer != null) {
			this.myInitializer.initPoolObject(ope.obj);
		}

		// Pooled instances survive scene loads and are only destroyed through destroy().
		GameObject.DontDestroyOnLoad(ope.obj);
		
		return ope;
	}
	
	/// <summary>
	/// Resets this container by calling ObjectPoolMgr's returnObject()
	/// for each active instance.
	/// </summary>
	public void reset() {
		foreach (ObjectPoolEntry ope in this.list) {
			// Freshly instantiated copies start active, so reset right after creation deactivates
			// them and moves them under tPoolRoot.
			if (ope.obj.activeInHierarchy == true) {
				ObjectPoolMgr.instance.returnObject (ope.obj);
			}
		}
	}
	
	/// <summary>
	/// Destroys all pool instances individually. <see cref="UnityEngine.Object.Destroy"/>
	/// Typically used when an entire pool is no longer needed and a level is
	/// being unloaded. Should be executed by Pool Manager.
	/// </summary>
	public void destroy() {
		foreach (ObjectPoolEntry ope in this.list) {
			MonoBehaviour.Destroy(ope.obj);
		}
	}
	
	protected ObjectPoolEntryInitializer myInitializer = null;
	public void setInitializer(ObjectPoolEntryInitializer initializer) {
		this.myInitializer = initializer;
	}
}

/// <summary>
/// Object pool mgr.
/// </summary>
public class ObjectPoolMgr : MonoBehaviour {
	/// <summary>
	/// The last manager to wake wins; the field is cleared in OnDestroy.
	/// </summary>
	public static ObjectPoolMgr instance;
	// Parent of all inactive pool objects.
	public Transform tPoolRoot = null;
	private Dictionary<string, ObjectPool> htPool = new Dictionary<string, ObjectPool>();
	
	public GameObject[] prefabWarmup;
	
	protected List<GameObject> listReturnPending = new List<GameObject>();
	private int returnGeneration = 0;
	
	private void Awake() {
		ObjectPoolMgr.instance = this;
		
		// An existing root with this name is reused instead of creating a second one.
		GameObject rootObj = GameObject.Find ("_ObjectPoolRoot");
		if (rootObj == null) {
			rootObj = new GameObject ("_ObjectPoolRoot");
		}
		
		this.tPoolRoot = rootObj.transform;
		// The root becomes a child of the manager, so it follows the manager's transform and is
		// destroyed with it.
		this.tPoolRoot.parent = this.transform;
		
		this.tPoolRoot.localPosition = Vector3.zero;
		this.tPoolRoot.localRotation = Quaternion.identity;
		
		StartCoroutine(this.doWarmup());
	}
	
	private IEnumerator doWarmup() {
		// Audio is muted while warm-up copies spawn and render, and restored at the end.
		AudioListener.volume = 0;
		yield return null;
		
		List<GameObject> listWarmup = new List<GameObject> ();
		
		for (int i = 0; i < prefabWarmup.Length; ++i) {
			GameObject warmUpObj = retrieveAutoObject (this.prefabWarmup [i]);
			// Placed far above the scene, out of normal view.
			warmUpObj.transform.position = new Vector3 (0.0f, 4900.0f, 0.0f);
			listWarmup.Add (warmUpObj);
		}
		yield return null;
		
		// The frame yielded before this lets the spawned copies exist before
		// WarmupCam.instance.warmUp is called.
		WarmupCam.instance.warmUp ();
		
		yield return null;
		
		// Returned a frame after warming up.
		foreach (GameObject warmObj in listWarmup) {
			this.returnObject (warmObj);
		}
		
		yield return null;
		
		AudioListener.volume = 1;
	}
	
	private void OnDestroy() {
		foreach (ObjectPool pool in this.htPool.Values) {
			pool.destroy ();
		}
		ObjectPoolMgr.instance = null;
	}
	
	public void returnAllPending() {
		// Copy first, because returnObject removes entries from listReturnPending and would change
		// the list during iteration. Null entries are skipped.
		List<GameObject> temp = new List<GameObject> ();
		foreach (GameObject obj in this.listReturnPending) {
			if (obj != null) {
				temp.Add (obj);
			}
		}
		
		foreach (GameObject obj in temp) {
			this.returnObject (obj);
		}
		// Coroutines already started for these objects stop when their wait ends, without
		// touching the objects again.
		this.returnGeneration++;
		this.listReturnPending.Clear ();
	}
	
	/// <summary>
	/// Creates an object pool, uses a GameObject instance's name as poolName.
	/// </summary>
	/// <returns>The pool.</returns>
	/// <param name="obj">Game Object that serves as template for the Pool</param>
	/// <param name="poolSize">Pool size of the new pool</param>
	public ObjectPool createObjectPool (GameObject obj, int poolSize) 
	{
		return this.createObjectPool (obj.name, obj, poolSize);
	}

	/// <summary>
	/// Creates the object pool.
	/// </summary>
	/// <returns>The object pool.</returns>
	/// <param name="poolName">Pool name.</param>
	/// <param name="obj">Game Object that serves as template of the new pool</param>
	/// <param name="poolSize">Pool size of the new pool</param>
	public ObjectPool createObjectPool(string poolName, GameObject obj, int poolSize) {
		return createObjectPool (poolName, obj, poolSize, (ObjectPoolEntryInitializer) null);
	}

	public ObjectPool createObjectPool(string poolName, GameObject obj, int poolSize, ObjectPoolEntryInitializer initializer) {
		// An existing pool is returned unchanged; poolSize and initializer are ignored for it.
		if (this.hasPool(poolName)) {
			ObjectPool objPool = this.htPool[poolName];
			// is already existing
			return objPool;
		}
		
		ObjectPool pool = new ObjectPool(poolName, obj);
		pool.setInitializer (initializer);

		for (int i = 0; i < poolSize; ++i) {
			pool.addObject();
		}
		
		// The pool is registered only after it has been filled.
		this.htPool[poolName] = pool;
		
		return pool;
	}
	
	/// <summary>
	/// Creates an object pool for that object, places three instances in the pool. The new object pool
	/// will have automatic resizing and reset enabled.
	/// </summary>
	/// <returns>The object pool auto.</returns>
	/// <param name="obj">Game Object that serves as template for the Pool</param>
	public ObjectPool createObjectPoolAuto(GameObject obj) {
		if (this.hasPool (obj.name) == false) {
			ObjectPool pool = createObjectPool(obj, 3);
			pool.autoExpand = true;
			// Deactivates the three fresh instances so they are available for retrieval.
			pool.reset();
			return pool;
		} else {
			ObjectPool pool = this.getObjectPool(obj.name);
			return pool;
		}
	}
	
	/// <summary>
	/// Returns true if the pool exists
	/// </summary>
	/// <param name="poolName">Pool name</param>
	/// <returns>True if the pool was found.</returns>
	public bool hasPool(string poolName) {
		if (this.htPool.ContainsKey (poolName) == true) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Gets the object pool.
	/// </summary>
	/// <returns>The object pool.</returns>
	/// <param name="poolName">Pool name.</param>
	public ObjectPool getObjectPool(string poolName) {
		if (this.hasPool (poolName) == false) {
			return null;
		}
		return this.htPool [poolName];
	}

	/// <summary>
	/// Ensures a pool exists for the given prefab and enables automatic
	/// expansion
	/// </summary>
	/// <param name="prefab">Pool Prefab.</param>
	public void ensurePool(GameObject prefab) {
		if (this.hasPool (prefab.name)) {
			// An existing pool is left as is apart from enabling expansion.
			this.getObjectPool (prefab.name).autoExpand = true;
		} else {
			ObjectPool pool = instance.createObjectPool(prefab.name, prefab, 3);
			pool.autoExpand = true;
			pool.reset();
		}
	}

	/// <summary>
	/// Retrieves an inactive instance from the pool supplied by its
	/// pool name - not the prefab name.
	/// </summary>
	/// <returns>The object.</returns>
	/// <param name="poolName">Pool name.</param>
	public GameObject retrieveObject(string poolName) {
		if (this.hasPool (poolName) == false) {
			return null;
		}

		ObjectPool pool = this.htPool[poolName];		
		foreach (ObjectPoolEntry ope in pool.list) {
			// An entry is free only if it is inactive and sits under tPoolRoot. Objects waiting on
			// a delayed return are unparented, so they are never handed out twice.
			if (ope.obj.activeInHierarchy == false 
			    && ope.obj.transform.parent == this.tPoolRoot) {
				
				GameUtil.setActiveState(ope.obj, true);

				// make it a root object
				ope.obj.transform.parent = null;
				
				// enable emitters
				ParticleEmitter[] emitters = ope.obj.GetComponentsInChildren<ParticleEmitter> ();
				for (int i = 0; i < emitters.Length; ++i) {
					emitters [i].ClearParticles ();
					emitters [i].emit = true;
				}

				UnityEngine.ParticleSystem[] pSystems = ope.obj.GetComponentsInChildren<UnityEngine.ParticleSystem> ();
				for (int i = 0; i < pSystems.Length; ++i) {
					pSystems [i].enableEmission = true;
				}
				
				// The object is marked again on every retrieval.
				GameObject.DontDestroyOnLoad(ope.obj);
				return ope.obj;
			}
		}
		
		// An expanded entry comes back as instantiated, still parented under tPoolRoot, without
		// the activation and emitter steps above.
		if (pool.autoExpand) {
			ObjectPoolEntry ope = pool.addObject();
			return ope.obj;
		}
		
		// Null when no pool has this name, or when it is exhausted and cannot expand.
		return null;
	}
	
	protected void clean(List<ObjectDead> list) {
		if (list == null) {
			return;
		}
		
		// no code, should not be used
	}

	/// <summary>
	/// Retrieves an automatically created instance from a pool created from
	/// a given prefab (name identified). If no pool exists for the given prefab,
	/// a pool will automatically be created and automatic expansion is enabled.
	/// If no inactive instances are available, a new instance will automatically
	/// be spawned.
	/// </summary>
	/// <returns>The auto object.</returns>
	/// <param name="poolName">Pool name.</param>
	/// <param name="prefab">Prefab.</param>
	public GameObject retrieveAutoObject(string poolName, GameObject prefab) {
		if (this.hasPool (poolName) == false) {
			// A new pool starts with a single instance and grows on demand.
			ObjectPool pool = this.createObjectPool (poolName, prefab, 1);
			pool.autoExpand = true;
			pool.reset();
		}
		return this.retrieveObject (poolName);
	}


	/// <summary>
	/// Retrieve an object from the object pool named after the supplied
	/// prefab. If a pool doesn't exist it'll be created automatically
	/// from the given prefab.
	/// </summary>
	/// <returns>The auto object.</returns>
	/// <param name="prefab">Prefab.</param>
	public GameObject retrieveAutoObject(GameObject prefab) {
		return this.retrieveAutoObject (prefab.name, prefab);
	}
	

	/// <summary>
	/// Retrieve an object from the object pool with the supplied prefab
	/// name. If a pool doesn't exist it'll be created automatically.
	/// </summary>
	/// <returns>The object.</returns>
	/// <param name="prefabName">Prefab name.</param>
	public GameObject retrieveAutoObject(string prefabName) {
		if (this.hasPool (prefabName) == false) {
			// The name is a Resources path. On load failure only a message is printed and
			// execution continues.
			GameObject prefab = Resources.Load (prefabName) as GameObject;
			if (prefab == null) {
				print ("failed to load auto object: " + prefabName);
			}
			ObjectPool pool = this.createObjectPool(prefabName, prefab, 1);
			pool.autoExpand = true;
			pool.reset();
		}
		return this.retrieveObject (prefabName);
	}
	

	public void resetPool(string poolName) {
		if (this.hasPool (poolName) == false) {
			return;
		}
		
		ObjectPool pool = this.htPool [poolName];
		pool.reset ();
	}
	
	/// <summary>
	/// Returns a standalone instance of a prefab. An empty pool only remembers the prefab;
	/// the instance is not pooled, so it has to be destroyed manually.
	/// </summary>
	/// <returns>The standalone object instance.</returns>
	/// <param name="prefabName">Name / Path of Prefab.</param>
	public GameObject retrieveStandaloneObject(string prefabName) {
		// The prefix keeps standalone pools apart from auto pools loaded from the same path.
		string poolName = "_Standalone_" + prefabName;
		
		ObjectPool pool = null;
		
		if (this.hasPool (poolName) == false) {
			GameObject prefab = Resources.Load (prefabName) as GameObject;
			if (prefab == null) {
				print ("failed to load standalone object: " + prefabName);
			}

			// A size of 0 means the pool only caches the loaded prefab.
			pool = createObjectPool (poolName, prefab, 0);
			
			pool.reset ();
		} else {
			pool = this.htPool [poolName];
		}
		
		// The instance is not added to the pool list, so the caller owns and destroys it.
		return GameObject.Instantiate (pool.objSource) as GameObject;
	}
	
	/// <summary>
	/// Returns a standalone instance of a prefab. An empty pool only remembers the prefab;
	/// the instance is not pooled, so it has to be destroyed manually. Sets position and rotation as well.
	/// </summary>
	/// <returns>The standalone object instance.</returns>
	/// <param name="prefabName">Name / Path of Prefab.</param>
	/// <param name="pos">New Position</param>
	/// <param name="rot">New Rotation</param>
	public GameObject retrieveStandaloneObject(string prefabName, Vector3 pos, Quaternion rot) {
		string poolName = "_Standalone_" + prefabName;
		
		ObjectPool pool = null;
		
		if (this.hasPool (poolName) == false) {
			GameObject prefab = Resources.Load (prefabName) as GameObject;
			if (prefab == null) {
				print ("failed to load standalone object: " + prefabName);				
			}

			pool = createObjectPool (poolName, prefab, 0);
			
			pool.reset ();
		} else {
			pool = this.htPool [poolName];
		}
		return GameObject.Instantiate (pool.objSource, pos, rot) as GameObject;
	}
	
	/// <summary>
	/// Recursively turns off particle emitters with delay
	/// </summary>
	/// <param name="obj">Object to start turn off at</param>
	/// <param name="delay">delay. If delay is 0, emitter will be disabled immediately</param>
	public void turnOffEmmitters (GameObject obj, float delay) 
	{
		// A delay of 0 or less disables effects at once, with no coroutine.
		if (delay > 0) {
			StartCoroutine (this.doTurnOffEmitters (obj, delay));
		} else {
			GameUtil.disableAllParticleEffects(obj);
		}
	}
	
	/// <summary>
	/// Recursively turns off particle emitters with delay
	/// </summary>
	/// <param name="obj">Object to start turn off at</param>
	/// <param name="delay">delay before the emitters are disabled</param>
	protected IEnumerator doTurnOffEmitters (GameObject obj, float delay) {

		yield return new WaitForSeconds (delay);
		GameUtil.disableAllParticleEffects(obj);

	}

	public void returnObject(GameObject obj) {
		if (obj == null) {
			return;
		}

		// The object is reparented before it is deactivated, which restores the free-entry
		// condition retrieveObject checks.
		obj.transform.parent = this.tPoolRoot;
		GameUtil.setActiveState (obj, false);
		this.listReturnPending.Remove (obj);
	}
		
	public void returnObject(GameObject obj, float delay, float delayTurnOffEmitters) {
		// Contains keeps the pending list free of duplicates, but every call still starts its own
		// coroutine.
		if (this.listReturnPending.Contains (obj) == false) {
			this.listReturnPending.Add (obj);
		}
		StartCoroutine (this.returnPoolObject (obj, delay, delayTurnOffEmitters));
	}

	private IEnumerator returnPoolObject (GameObject objToReturn, float delay, float delayTurnOffEmitters) {
		int generation = this.returnGeneration;
		
		// un-parent it
		objToReturn.transform.parent = null;
		
		if (delayTurnOffEmitters > 0) {
			yield return new WaitForSeconds(delayTurnOffEmitters);
			if (generation != this.returnGeneration) yield break;
		}
		
		// turn off old particle emitter
		ParticleEmitter[] emitters = objToReturn.GetComponentsInChildren<ParticleEmitter> ();
		for (int i = 0; i < emitters.Length; ++i) {
			emitters [i].emit = false;
		}
		UnityEngine.ParticleSystem[] pSystems = objToReturn.GetComponentsInChildren<UnityEngine.ParticleSystem> ();
		for (int i = 0; i < pSystems.Length; ++i) {
			pSystems [i].enableEmission = false;
		}
		
		// Delay is measured from the call, not from emitter shutdown. For example, delay 3 and
		// delayTurnOffEmitters 1 stops emission at 1s and returns the object at 3s. If delay is
		// not larger, the return happens right after emission stops.
		if (delay-delayTurnOffEmitters > 0) {
			// delay the return
			yield return new WaitForSeconds (delay-delayTurnOffEmitters);
			if (generation != this.returnGeneration) yield break;
		}

		this.returnObject (objToReturn);
	}


	public void returnObjectSaveParent(GameObject obj, float delay, float delayTurnOffEmitters) {
		if (this.listReturnPending.Contains (obj) == false) {
			this.listReturnPending.Add (obj);
		}
		StartCoroutine (this.returnPoolObjectSaveParent (obj, delay, delayTurnOffEmitters));
	}
	
	private IEnumerator returnPoolObjectSaveParent (GameObject objToReturn, float delay, float delayTurnOffEmitters) {
		int generation = this.returnGeneration;
		
		// Unlike returnPoolObject, the parent is kept during the wait. The object still ends up
		// under tPoolRoot once returnObject runs.
		if (delayTurnOffEmitters > 0) {
			yield return new WaitForSeconds(delayTurnOffEmitters);
			if (generation != this.returnGeneration) yield break;
		}
		
		// turn off old particle emitter
		ParticleEmitter[] emitters = objToReturn.GetComponentsInChildren<ParticleEmitter> ();
		for (int i = 0; i < emitters.Length; ++i) {
			emitters [i].emit = false;
		}
		UnityEngine.ParticleSystem[] pSystems = objToReturn.GetComponentsInChildren<UnityEngine.ParticleSystem> ();
		for (int i = 0; i < pSystems.Length; ++i) {
			pSystems [i].enableEmission = false;
		}
		
		if (delay-delayTurnOffEmitters > 0) {
			// delay the return
			yield return new WaitForSeconds (delay-delayTurnOffEmitters);
			if (generation != this.returnGeneration) yield break;
		}
		
		this.returnObject (objToReturn);
	}	
	
	
	public void returnObject(GameObject obj, float delay) {
		if (this.listReturnPending.Contains (obj) == false) {
			this.listReturnPending.Add (obj);
		}
		StartCoroutine (this.returnPoolObject (obj, delay));
	}

	private IEnumerator returnPoolObject (GameObject objToReturn, float delay) {
		int generation = this.returnGeneration;
		
		// un-parent it
		objToReturn.transform.parent = null;

		// With a delay of 0 or less the object is returned in the same frame the coroutine starts.
		if (delay > 0) {
			// delay the return
			yield return new WaitForSeconds (delay);
			if (generation != this.returnGeneration) yield break;
		}
		
		this.returnObject (objToReturn);
	}

	public static GameObject findRootObject (GameObject obj) {
		
		Transform tTarget = obj.transform;
		
		bool noParent = false;
		// Climbs parents until the top of the hierarchy is reached; an object with no parent
		// returns itself.
		while (noParent == false) {
			if (tTarget.parent == null ) {
				noParent = true;
			} else {
				tTarget = tTarget.parent;
			}
		}
		return tTarget.gameObject;
	}
	public static Transform findRootTransform (Transform tBase) 
	{
		Transform tTarget = tBase;
		
		bool noParent = false;
		while (noParent == false) {
			if (tTarget.parent == null ) {
				noParent = true;
			} else {
				tTarget = tTarget.parent;
			}
		}
		return tTarget;
	}

}

/// <summary>
/// Object pool temp.
/// A collection of objects with the same prefab, where one or more instance
/// of the object may be active at any given time and inactive objects may
/// be retrieved otherwise.
/// </summary>
public class ObjectPoolTemp {
	public string poolName;
	public GameObject objSource;
	public List<ObjectPoolEntry> list = new List<ObjectPoolEntry>();
	public int totalSize = 0;
	public bool autoExpand = false;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ObjectPoolTemp"/> class.
	/// </summary>
	/// <param name="poolName">Pool name.</param>
	/// <param name="src">Original prefab of new object pool</param>
	public ObjectPoolTemp(string poolName, GameObject src) {
		this.poolName = poolName;
		this.objSource = src;
		this.autoExpand = false;
		
	}
	
	/// <summary>
	/// Adds an object to the TEMP object pool
	/// </summary>
	/// <returns>Pool entry of the added object</returns>
	public ObjectPoolEntry addObject() {
		ObjectPoolEntry ope = new ObjectPoolEntry();
		
		ope.obj = GameObject.Instantiate(this.objSource) as GameObject;
		
		/* rename to cut off obj path, so we can use the names to search for them
		 * in the hierarchy to turn them off */
		string objName = this.poolName;
		if (objName.Contains ("/")) {
			objName = objName.Substring (objName.IndexOf ("/") + 1);
		}
		ope.obj.name = objName;
		
		/* set parent */
		ope.obj.transform.parent = ObjectPoolMgrTemp.instance.tPoolRoot;
		ope.poolable = ope.obj.GetComponent<PoolObject>();
		
		/* add to list, increase size counter */
		this.list.Add(ope);
		this.totalSize++;
		
		// initialize the object poolEntryInitializer, if any
		if (this.myInitializer != null) {
			this.myInitializer.initPoolObject(ope.obj);
		}
		
		return ope;
	}
	
	/// <summary>
	/// Resets this container by calling ObjectPoolMgrTemp's returnObject()
	/// for each active instance.
	/// </summary>
	public void reset() {
		foreach (ObjectPoolEntry ope in this.list) {
			if (ope.obj.activeInHierarchy == true) {
				ObjectPoolMgrTemp.instance.returnObject (ope.obj);
			}
		}
	}
	
	/// <summary>
	/// Destroys all pool instances individually. <see cref="UnityEngine.Object.Destroy"/>
	/// Typically used when an entire pool is no longer needed and a level is
	/// being unloaded. Should be executed by Pool Manager.
	/// </summary>
	public void destroy() {

		foreach (ObjectPoolEntry ope in this.list) {
			MonoBehaviour.Destroy(ope.obj);
		}
	}
	
	protected ObjectPoolEntryInitializer myInitializer = null;
	public void setInitializer(ObjectPoolEntryInitializer initializer) {
		this.myInitializer = initializer;
	}
}
