using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Container for a vertex's info. For each vertex that should be modified
/// a new instance will be added to the target MeshModifier.
/// </summary>
[System.Serializable]
public class VertexInfo
{
	/// <summary>
	/// Scales the displacement linearly; onAddSelection adds vertices with weight 1.
	/// </summary>
	public float weight;                   // Weight of Modifier to apply to Vertex
	/// <summary>
	/// Index into the target's sharedMesh.vertices.
	/// </summary>
	public int index;                      // Index of Vertex
	/// <summary>
	/// Normalized when applied, so only its direction matters.
	/// </summary>
	public Vector3 modDir = new Vector3(); // Direction in which to modify the vertex
}

/// <summary>
/// Mesh Modifier. Adding to a meshFilter instance will allow you to modify the mesh
/// via the Inspector. The applied mod is affected by the vertices modDir and its weight.
/// The value currentMod controls the magnitude of the modification, is best animated
/// with an animation.
/// </summary>
public class MeshModifier : MonoBehaviour {

	public bool useTransformForModDir = false;  // instead of using the modDir variables instead, will
												// just use the local direction of the transform and apply
												// this to every vertex



	public float currentMod;                    // Magnitude of modification, is best animated with
												// an animation
	public MeshFilter targetMesh = null;        // Target MeshFilter this Modifier is attached to
	
	public Vector3 lastMousePos = new Vector3 ();
	
	public string modId = "Unknown"; // Name of this modifier

	public List<VertexInfo> vertexInfo;
	
	/// <summary>
	/// World-space radius around lastMousePos; vertices at exactly this distance are included.
	/// </summary>
	public float placeRadius = .01f;  // Radius of selected vertices
		
	/// <summary>
	/// Converts currentMod into mesh units. For example, currentMod 100, weight 0.5 and factor
	/// .0001 move a vertex by 0.005 along its normalized direction.
	/// </summary>
	public float worldScaleFactor = .0001f;
	
	protected MeshModMgr meshModMgr = null;      // Mgr that owns this modifier, if assigned

	/// <summary>
	/// Start this instance.
	/// 
	/// Currently not used.
	/// </summary>
	void Start () {

	}


	/// <summary>
	/// Draws spheres around selected vertices and arrows for
	/// each vertices' modDir direction.
	/// </summary>
	private void OnDrawGizmosSelected() {
		// Nothing is drawn while disabled or without a target mesh.
		if (this.enabled == false) {
			return;
		}
		if (this.targetMesh == null) {
			return;
		}
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere (lastMousePos, placeRadius);
		
		Gizmos.color = Color.green;
		
		// hightlight vertices
		foreach (VertexInfo vInfo in vertexInfo) {
			Vector3 v = this.targetMesh.transform.TransformPoint (targetMesh.sharedMesh.vertices [vInfo.index]);
			// Sphere radius scales with weight, so weight 1 draws a radius of 0.004.
			Gizmos.DrawWireSphere (v, vInfo.weight * .004f);
			
			Vector3 modDir = vInfo.modDir;
			// Ray length uses the raw modDir, while the applied offset uses the normalized one.
			Gizmos.DrawRay (v, modDir * this.worldScaleFactor);
		}
		
		Gizmos.color = Color.red;
		
		// draws a tiny sphere around all selected vertices
		Vector3[] selV = this.getSelectedPositions ();
		
		for (int i = 0; i < selV.Length; ++i) {
			Gizmos.DrawWireSphere (selV [i], .002f);
		}

	}

	#region apply modification
	
	/// <summary>
	/// Sets the meshModMgr to reference the one that owns this script
	/// instance. No assignment of the target happens.
	/// </summary>
	/// <param name="modMgr">Mod mgr.</param>
	public void setMeshModMgr(MeshModMgr modMgr) {
		this.meshModMgr = modMgr;
	}
	
	/// <summary>
	/// If a meshModMgr reference holder is supplied, this
	/// function will ask that meshModMgr to recalculate
	/// its mesh, applying all modifications to the base mesh.
	/// </summary>
	public void recalcMesh() {
		if (this.meshModMgr != null) {
			this.meshModMgr.recalcMesh ();
		}
	}
	
	/// <summary>
	/// The actual mesh mod function. It applies the modifier.
	/// Supply an array of the meshes vertex coordinates, it will
	/// retrieve the vertexInfos modDir, multiply it with the 
	/// currentMod factor, apply the worldScaleFactor (so it will
	/// be same in world space) and multiply by the weight in 
	/// vertexInfo and then apply these to the vertices.
	/// Does nothing while the application is not playing.
	/// </summary>
	/// <param name="verts">Verts.</param>
	public void modifyMeshVerts(Vector3[] verts) {
		// Outside play mode the vertices are left untouched.
		if (Application.isPlaying == false)
			return;
		// Vertices are changed in place in the caller's array. Each index must be within that
		// array, or indexing throws.
		foreach (VertexInfo v in vertexInfo) {
			if(useTransformForModDir)
				verts [v.index] += (transform.localRotation * Vector3.forward) * currentMod * worldScaleFactor * v.weight;
			else
				verts [v.index] += v.modDir.normalized * currentMod * worldScaleFactor * v.weight;
		}
	}

	#region editor tool functions
	
	/// <summary>
	/// Editor function. Adds all vertices that lie within the
	/// placeRadius around the last mouse position.
	/// </summary>
	public void onAddSelection() {
		// Selection depends on lastMousePos, which must be set before this is called.
		int[] indices = this.getSelectedIndices ();
		
		for (int i = 0; i < indices.Length; ++i) {
			this.addVertex (indices [i], 1.0f);
		}
	}
	
	/// <summary>
	/// Editor function. Removes selected vertices.
	/// </summary>
	public void onRemoveSelection() {
		int[] indices = this.getSelectedIndices ();
		
		for (int i = 0; i < indices.Length; ++i) {
			this.removeVertex (indices [i]);
		}
	}
	
	/// <summary>
	/// Returns world positions of vertices within the placeRadius around
	/// the last mouse position.
	/// </summary>
	/// <returns>The selected positions.</returns>
	protected Vector3[] getSelectedPositions() {
		Vector3[] verts = targetMesh.sharedMesh.vertices;
		
		List<Vector3> selV = new List<Vector3> ();
		
		for (int i = 0; i < verts.Length; ++i) {
			Vector3 v = this.targetMesh.transform.TransformPoint (verts [i]);
			float d = Vector3.Distance (v, lastMousePos);

			if (d <= this.placeRadius) {
				selV.Add (v);
			} 
		}
		
		return selV.ToArray ();
	}
	
	/// <summary>
	/// True if the given index has a VertexInfo entry.
	/// </summary>
	/// <returns><c>true</c>, if vertex info was hased, <c>false</c> otherwise.</returns>
	/// <param name="index">Index.</param>
	public bool hasVertexInfo(int index) {
		if (this.getVertexInfo (index) == null) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Returns VertexInfo that match the given index or null if
	/// there's none.
	/// </summary>
	/// <returns>The vertex info.</returns>
	/// <param name="index">Index.</param>
	public VertexInfo getVertexInfo(int index) {
		// Linear search; the first entry with a matching index is returned.
		foreach (VertexInfo v in this.vertexInfo) {
			if (v.index == index) {
				return v;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Adds a VertexInfo container to the List of Vertices for this
	/// mod if there's none yet. Supply the core mesh vertex index and 
	/// a weight for the vertex.
	/// </summary>
	/// <param name="index">Index of vertex.</param>
	/// <param name="weight">Weight.</param>
	public void addVertex(int index, float weight) {
		// Duplicates are skipped, so adding again keeps the existing weight and direction.
		if (this.hasVertexInfo (index) == false) {
			VertexInfo vInfo = new VertexInfo ();
			vInfo.index = index;
			vInfo.weight = weight;
			// The initial direction points from the mesh origin to the vertex. A vertex at the
			// origin gets a zero direction and is never moved.
			vInfo.modDir = this.targetMesh.sharedMesh.vertices [index];
			vInfo.modDir.Normalize ();
			this.vertexInfo.Add (vInfo);
		}
	}
	
	/// <summary>
	/// Removes the VertexInfo entry that points to the given mesh vertex index.
	/// </summary>
	/// <param name="index">Mesh vertex index.</param>
	public void removeVertex(int index) {
		VertexInfo vInfo = this.getVertexInfo (index);
		if (vInfo != null) {
			this.vertexInfo.Remove (vInfo);
		}
	}
	
	/// <summary>
	/// Returns indices of vertices within the placeRadius around the
	/// last mouse position.
	/// </summary>
	/// <returns>The selected indices.</returns>
	public int[] getSelectedIndices() {
		// Positions are compared in world space. A radius of 0 selects only vertices exactly at
		// the cursor.
		Vector3[] verts = targetMesh.sharedMesh.vertices;
		
		List<int> indices = new List<int> ();
		
		for (int i = 0; i < verts.Length; ++i) {
			Vector3 v = this.targetMesh.transform.TransformPoint (verts [i]);
			float d = Vector3.Distance (v, lastMousePos);

			if (d <= this.placeRadius) {
				indices.Add (i);
			} 
		}
		
		return indices.ToArray ();
	}

	#endregion
	#endregion
}
