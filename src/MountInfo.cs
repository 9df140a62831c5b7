/*
 * Holds mount offsets, angles and scales for third- and first-person views. The one-argument
 * overloads forward with doScale false, and configureIfExists calls configure only when the object
 * itself carries a MountInfo.
 */
using UnityEngine;

public class MountInfo : MonoBehaviour {
	
	public Vector3	mountOffset;
	public Vector3 	mountAngles;
	
	public bool		enableFirstPerson;
	public Vector3	mountOffsetFirst;
	public Vector3	mountAnglesFirst;
	
	public float scale = 1.0f;
	public float scaleFirstPerson = 1.0f;
	
	public void configure( GameObject obj ) {
		configure( obj, false );
	}
	
	public void configure( GameObject obj, bool doScale ) {
	}
	
	public static void configureIfExists( GameObject obj ) {
		configureIfExists( obj, false );
	}
	
	public static void configureIfExists( GameObject obj, bool doScale ) {
		MountInfo mi = obj.GetComponent<MountInfo>();
		if ( mi != null ) {
			mi.configure( obj, doScale );
		}
	}
}
