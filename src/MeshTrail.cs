/*
 * Draws a ribbon trail between this transform and tTrailBottom for a given time. A coroutine adds
 * interpolated sections at the front of a list each frame and drops the oldest past
 * sectionDuration. It then rebuilds the mesh, fading colour and u with each section's age, and
 * clears everything when the time ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MeshTrail : MonoBehaviour {

	public Transform tTrailBottom;
	public Material	trailMaterial;
	public float	sectionDuration = 0.5f;
	public Color	startColor = Color.white;
	public Color	endColor = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
	
	protected Mesh	mesh;
	/// <summary>
	/// Newest section sits at index 0 and the oldest at the end; each has a top point p1, a bottom
	/// point p2 and a time.
	/// </summary>
	protected List<TrailSection>	sections = new List<TrailSection>();

	/// <summary>
	/// Sections added per frame, smoothing the trail between frame positions.
	/// </summary>
	protected int	sectionDiv = 4;
	protected Vector3[]		vertices;
	protected Color[]		colors;
	protected Vector2[]		uv;
	
	protected TrailSection	currentSection;
	protected Matrix4x4		localSpaceTransform;
	
	protected float tLocal;
	protected float curveFactor1;
	protected float curveFactor2;
	
	protected Vector3 localUp;
	protected TrailSection sectionLast;
	
	protected Transform myTransform;
	
	// Use this for initialization
	void Awake () {
		MeshFilter myFilter = gameObject.AddComponent<MeshFilter>();
		mesh = myFilter.mesh;
		gameObject.AddComponent<MeshRenderer>();
		GetComponent<Renderer>().material = trailMaterial;
		myTransform = transform;
	}
	
	void Start () {

	}
	
	public void showTrail( float duration ) {
		StartCoroutine( doShowTrail( duration ) );
	}
	
	protected IEnumerator doShowTrail( float duration ) {
		sections.Clear();

		bool done = false;
		float timeElapsed = 0.0f;
		
		addTrailSection( 0.0f );
		while( done == false ) {

			// Oldest sections are removed from the end until the last is within sectionDuration of
			// the elapsed time.
			while( sections.Count > 0 && timeElapsed > sections[ sections.Count - 1 ].time + sectionDuration ) {
				sections.RemoveAt( sections.Count - 1 );
			}
			
			// At least two sections are needed to form one quad.
			if ( sections.Count > 1 ) {
				buildMesh( timeElapsed );
			}
			
			timeElapsed += Time.deltaTime;
			if ( timeElapsed >= duration ) {
				done = true;
			}
			
			yield return null;
			addTrailSection( timeElapsed );
		}
		
		sections.Clear();
		mesh.Clear();
	}
	
	protected void addTrailSection( float currentTime ) {
		if ( sections.Count == 0 ) {
			TrailSection newSection = new TrailSection();
			newSection.p1 = myTransform.position;
			newSection.p2 = tTrailBottom.position;
			newSection.time = currentTime;
			sections.Insert( 0, newSection );
		} else {
			sectionLast = sections[ 0 ];
			localUp = myTransform.TransformDirection( Vector3.up );
			// Arc height grows with how far each end moved: 0.075 times the distance, e.g. 0.3 for
			// a 4 unit move.
			curveFactor1 = 0.075f * Vector3.Distance( sectionLast.p1, myTransform.position );
			curveFactor2 = 0.075f * Vector3.Distance( sectionLast.p2, tTrailBottom.position );

			for ( int count = 0; count < sectionDiv; count++ ) {
				TrailSection newSection = new TrailSection();
				
				// With sectionDiv 4, tLocal runs 0.25, 0.5, 0.75 and 1, so the last new section
				// lands exactly on the current edge and time.
				tLocal = ( count + 1 ) * ( 1.0f / (float)sectionDiv );
				// Sin(tLocal·π) lifts the middle sections along local up, peaking at 0.5 and zero
				// at both ends.
				newSection.p1 = Vector3.Slerp( sectionLast.p1, myTransform.position, tLocal ) + localUp * Mathf.Sin( tLocal * Mathf.PI ) * curveFactor1;
				
				newSection.p2 = Vector3.Slerp( sectionLast.p2, tTrailBottom.position, tLocal ) + localUp * Mathf.Sin( tLocal * Mathf.PI ) * curveFactor2;
						
				newSection.time = Mathf.Lerp( sectionLast.time, currentTime, tLocal );
				sections.Insert( 0, newSection );
			}
		}
	}
	
	protected void buildMesh( float currentTime ) {
		mesh.Clear();
		vertices 	= new Vector3[ sections.Count * 2 ];
		colors		= new Color[ sections.Count * 2 ];
		uv			= new Vector2[ sections.Count * 2 ];
		
		currentSection = sections[ 0 ];
		localSpaceTransform = transform.worldToLocalMatrix;
		for ( int count = 0; count < sections.Count; count++ ) {
			currentSection = sections[ count ];
			
			float t = 0.0f;
			
			if ( count != 0 ) {
				// Section 0 keeps t 0; others use age over sectionDuration clamped to 0..1, e.g.
				// age 0.25 with duration 0.5 gives t 0.5.
				t = Mathf.Clamp01( ( currentTime - currentSection.time ) / sectionDuration );
			}

			// Points are moved into local space since the mesh is drawn under this transform; even
			// vertices are bottom, odd are top.
			vertices[ count * 2 ] = localSpaceTransform.MultiplyPoint( currentSection.p2 );
			vertices[ count * 2 + 1 ] = localSpaceTransform.MultiplyPoint( currentSection.p1 );

			uv[ count * 2 ] = new Vector2( t, 0.0f );
			uv[ count * 2 + 1 ] = new Vector2( t, 1.0f );
			
			Color newColor = Color.Lerp( startColor, endColor, t );
			colors[ count * 2 ] = newColor;
			colors[ count * 2 + 1 ] = newColor;
		}
		
		// Each neighbouring pair of sections forms a two-triangle quad, so N sections need (N−1)·6
		// indices, e.g. 3 sections give 12.
		int[] triangles 	= new int[ ( sections.Count - 1 ) * 2 * 3 ];
		for ( int count = 0; count < triangles.Length / 6; count++ ) {
			triangles[ count * 6 ] = count * 2;
			triangles[ count * 6 + 1 ] = count * 2 + 1;
			triangles[ count * 6 + 2 ] = count * 2 + 2;

			triangles[ count * 6 + 3 ] = count * 2 + 2;
			triangles[ count * 6 + 4 ] = count * 2 + 1;
			triangles[ count * 6 + 5 ] = count * 2 + 3;
		}
		
		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.uv = uv;
		mesh.triangles = triangles;
	}

}
