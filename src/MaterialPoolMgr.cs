/*
 * Scene singleton, set by the most recent Awake, that caches materials loaded from Resources by
 * path so each path is loaded only once until reset.
 */
using UnityEngine;

using System.Collections.Generic;

public class MaterialPoolMgr: MonoBehaviour {
	public static MaterialPoolMgr instance;
	
	public Material[] materialAlwaysLoaded;
	
	private Dictionary<string, Material> htPool = new Dictionary<string, Material>();
	
	void Awake(){
		instance = this;
	}

	public void reset(){
		htPool.Clear();
	}
	
	public Material getMaterial(string path){
		Material material = null;
		if(!htPool.TryGetValue(path, out material)){
			material = Resources.Load(path) as Material;
			// A failed load is not cached, so a later call with the same path tries again.
			if (material == null){
				print("******ERROR: failed to load material: "+path);
				return null;
			}
			htPool.Add(path, material);
		}
		return material;
	}

}
