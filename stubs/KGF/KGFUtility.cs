// Stand-in for KGFUtility of the KGF plug-in (the plug-in cannot be had here): helpers on objects.
using UnityEngine;

public static class KGFUtility
{
	/// <summary>Puts the object and every object below it on the layer.</summary>
	public static void SetLayerRecursively(GameObject gameObject, int layer)
	{
		if(gameObject == null) {
			return;
		}
		gameObject.layer = layer;
		Transform t = gameObject.transform;
		for(int i = 0; i < t.childCount; i++) {
			SetLayerRecursively(t.GetChild(i).gameObject, layer);
		}
	}
}
