/*
 * Passes the camera's OnPreCull and OnPostRender calls to the CharacterShadow on the parent, so
 * this object must sit under such a parent.
 */
using UnityEngine;

[AddComponentMenu("")]
public class CharacterShadowHelper : MonoBehaviour {

	public CharacterShadowHelper() {
	}

	void OnPreCull() {
		CharacterShadow cs = (CharacterShadow) transform.parent.GetComponent(typeof(CharacterShadow));
		cs.OnPreCull();
	}

	void OnPostRender() {
		CharacterShadow cs = (CharacterShadow) transform.parent.GetComponent(typeof(CharacterShadow));
		cs.OnPostRender();
	}
}
