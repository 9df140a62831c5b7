/*
 * At start, scales the serialized per-vertex colors in place by preMultiply unless it is 1, then
 * writes them onto this object's mesh.
 */
using UnityEngine;

public class LMVertexColors: MonoBehaviour{
	public Color[] lightmapColors;
	public float preMultiply = 1;
	
	private void Start() {
		MeshFilter mf = gameObject.GetComponent<MeshFilter>();
		if(preMultiply != 1){
			for(int i = 0; i < lightmapColors.Length; i++){
				lightmapColors[i] *= preMultiply;
			}
		}
		mf.mesh.colors = lightmapColors;
	}
}
