using UnityEngine;

using System;

using System.Collections.Generic;

public class MeshModMgr : MonoBehaviour {
	public static string PROP_MESH_MODIFIER_COUNT = "MeshModifierCount";

	MeshFilter mf;
	protected MeshModifier[] meshMod;
	protected Vector3[] baseVerts;
	
	// Start is called once before the first execution of Update after the MonoBehaviour is created
	void Start () {
		mf = GetComponent<MeshFilter>();
		meshMod = GetComponentsInChildren<MeshModifier>();
		for(int i = 0; i < meshMod.Length; i++){
			meshMod[i].currentMod = 0;
			meshMod[i].setMeshModMgr(this);
		}
	}

	public void recalcMesh(){
		// Skipped outside play mode so the edit does not change mesh assets in the editor.
		if(Application.isPlaying == false){
			return;
		}
		if(baseVerts == null){
			// The original vertices are captured once, and every recalc starts from them, so
			// modifiers are not applied on top of each other.
			baseVerts = mf.sharedMesh.vertices;
		}
		
		Vector3[] newVerts = new Vector3[baseVerts.Length];
		baseVerts.CopyTo(newVerts, 0);
		for(int i = 0; i < meshMod.Length; i++){
			meshMod[i].modifyMeshVerts(newVerts);
		}
		// Assigning through mf.mesh gives a per-instance copy, so other users of the shared mesh
		// are unaffected.
		mf.mesh.vertices = newVerts;
	}
	
	protected string getDataId(int index, string suffix){
		// Keys look like "MeshModifier0.id" and "MeshModifier0.val".
		return typeof(MeshModifier).Name+index+"."+suffix;
	}
	
	public void saveData(DataTable dt){
		dt.setInt(PROP_MESH_MODIFIER_COUNT, meshMod.Length);
		
		LogMgr.log(LogMgr.LogLevel.DEFAULT, MyGameMgr.LOG_DATA, "saving "+meshMod.Length+" mesh modifiers");
		for(int i = 0; i < meshMod.Length; i++){
			dt.setString(getDataId(i, "id"), meshMod[i].modId);
			dt.setFloat(getDataId(i, "val"), meshMod[i].currentMod);
		}
	}
	
	public void loadData(DataTable dt){
		int nModData = dt.getInt(PROP_MESH_MODIFIER_COUNT, 0);
		// Saved modifiers are matched by modId, not by position; unknown ids are skipped. The mesh
		// is not rebuilt here.
		if(nModData <= 0) return;
		LogMgr.log(LogMgr.LogLevel.DEFAULT, MyGameMgr.LOG_DATA, "loading "+nModData+" mesh modifiers");
		for(int i = 0; i < nModData; i++){	
			string id = dt.getString(getDataId(i, "id"));
			float val = dt.getFloat(getDataId(i, "val"));		
			MeshModifier mm = getById(id);
			if(mm != null)
				mm.currentMod = val;
		}
	}
	
	public MeshModifier getById(string id){
		for(int i = 0; i < meshMod.Length; i++){
			if(meshMod[i].modId == id) return meshMod[i];
		}
		return null;
	}
	
	public void copyMeshModifierDataFrom(MeshModMgr sourceMeshModMgr){
		for(int i = 0; i < meshMod.Length; i++){
			// Modifiers with no counterpart in the source keep their values; the mesh is rebuilt
			// afterwards either way.
			MeshModifier sourceMod = sourceMeshModMgr.getById(meshMod[i].modId);
			if(sourceMod != null){
				meshMod[i].currentMod = sourceMod.currentMod;
			}
		}
		recalcMesh();
	}
}

// The build uses the fuller VertexInfo declared in MeshModifier.cs; this copy is left out.
#if MESHMODMGR_OWN_VERTEXINFO
[Serializable]
public class VertexInfo{
	public int index;
	public float weight;
	public Vector3 modDir;
}
#endif
