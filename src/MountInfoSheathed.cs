/*
 * Places an object at a stored local offset and rotation and, if asked, applies a uniform scale.
 * configureIfExists searches the object and its children for the component.
 */
using UnityEngine;

public class MountInfoSheathed : MonoBehaviour {
	
	public Vector3	mountOffset;
	public Vector3 	mountAngles;
	
	public float scale = 1.0f;
	
	public void configure( GameObject obj ) {
		configure( obj, false );
	}
	
	public void configure( GameObject obj, bool doScale ) {
		obj.transform.localPosition = mountOffset;
		obj.transform.localRotation = Quaternion.Euler( mountAngles );
		
		if ( doScale == true ) {
			obj.transform.localScale = new Vector3( scale, scale, scale );
		}
	}
	
	public static void configureIfExists( GameObject obj ) {
		configureIfExists( obj, false );
	}
	
	public static void configureIfExists( GameObject obj, bool doScale ) {
		// A component found on a child still positions obj itself, not that child.
		MountInfoSheathed mi = obj.GetComponentInChildren<MountInfoSheathed>();
		if ( mi != null ) {
			mi.configure( obj, doScale );
		}
	}
}
