/*
 * Trigger zone that zeroes the linear and angular velocity of any non-kinematic rigidbody when it
 * enters, and again on each physics step it stays inside.
 */
using UnityEngine;

public class PhysicsStop : MonoBehaviour
{	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void OnTriggerEnter (Collider other) 
	{
		if (other.GetComponent<Rigidbody>() != null && other.GetComponent<Rigidbody>().isKinematic == false)
		{
			other.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			other.GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
	}

	void OnTriggerStay (Collider other) 
	{
		if (other.GetComponent<Rigidbody>() != null && other.GetComponent<Rigidbody>().isKinematic == false)
		{
			other.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			other.GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
	}

}
