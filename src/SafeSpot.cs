using UnityEngine;

/// <summary>
/// Has no behaviour; it works only as a marker component.
/// </summary>
public class SafeSpot : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
