/*
 * Guides this object's rigidbody along a chain of track points. onActivate finds the current
 * segment, applies one impulse along it and turns following on. Each FixedUpdate then finds the
 * segment again and adds a small horizontal push along it, stopping after the last segment.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhysicsTrack : MonoBehaviour
{
	public Transform[]			track;
	public float				activateForce = 10;
	protected List<Transform>	listTrack = new List<Transform>();
	protected int				currentIndex;
	protected Transform			myTransform;
	protected bool				follow;

	// Use this for initialization
	void Awake()
	{
		myTransform = transform;

		for (int tag = 0;tag < track.Length;tag++)
			listTrack.Add(track[tag]);

	}
	void Start ()
	{
	
	}

	void onActivate()
	{
		print("Activate " + this.gameObject.name);
		// A track needs at least two points to form a segment.
		if (track.Length < 2)
		{
			follow = false;
			return;
		}

		currentIndex = calcCurrentTrackStart();
		if (currentIndex == track.Length-1)
		{
			follow = false;
			return;
		}


		Vector3	vTrack = track[currentIndex+1].position - track[currentIndex].position;
		GetComponent<Rigidbody>().AddForce(vTrack.normalized*activateForce, ForceMode.Impulse);
		follow = true;

	}

	/// <summary>
	/// Picks the first segment whose start is nearer the object than the segment is long. For
	/// example, with points 5 apart and the object 3 from point 0, it returns 0. Otherwise it
	/// returns the last index, which callers treat as finished.
	/// </summary>
	protected int calcCurrentTrackStart()
	{
		for (int tag = 0;tag < track.Length-1;tag++)
		{
			float	dist1 = Vector3.Distance(track[tag].position, myTransform.position);	
			float	dist2 = Vector3.Distance(track[tag].position, track[tag+1].position);
			if (dist1 < dist2)
				return tag;
				
		}
		return track.Length-1;
	}

	void FixedUpdate()
	{
		if (!follow)
			return;
		currentIndex = calcCurrentTrackStart();
		if (currentIndex == track.Length-1)
		{
			follow = false;
			return;
		}


		Vector3	vTrack = track[currentIndex+1].position - track[currentIndex].position;
		vTrack.y = 0;
		vTrack.Normalize();

		Vector3	vMoveDir = GetComponent<Rigidbody>().velocity;
		vMoveDir.y = 0;
		vMoveDir.Normalize();

		GetComponent<Rigidbody>().AddForce(vTrack*Time.fixedDeltaTime);


	}
}
