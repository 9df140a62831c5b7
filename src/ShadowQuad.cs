/*
 * A shadow quad that is hidden when lighting quality is above 3. Otherwise neither it nor its
 * parent casts shadows. If dayCycleMove is positive, it registers with GameMgr, and its onUpdate
 * slides it along world x by the fraction of the day.
 */
using UnityEngine;

public class ShadowQuad : GameBehaviour {
	
	public float		dayCycleMove;
	
	protected Transform myTransform;
	protected Vector3[]	vPos;
	
	void Awake() {
		if ( GameMgr.instance == null )
			return;
		
		// Above quality 3 no update is registered and no position set is built; Start hides the
		// renderer instead.
		if ( ( int ) MyGameMgr.lightingQuality > 3 )
			return;
		
		if ( dayCycleMove > 0.0f ) {
			GameMgr.registerGameBehaviour( this, 0.33f );
			
			// The position set spans dayCycleMove units either side of the starting point.
			Vector3[] vMove = new Vector3[ 2 ];
			vMove[ 0 ] = transform.position + ( Vector3.right * dayCycleMove );
			vMove[ 1 ] = transform.position + ( -Vector3.right * dayCycleMove );
			
			vPos = DayCycleUtil.createPosSet( transform.position, vMove );
		}
	}

	// Use this for initialization
	void Start () {
		myTransform = transform;
		
		if ( ( int ) MyGameMgr.lightingQuality > 3 ) {
			if ( GetComponent<Renderer>() != null ) {
				GetComponent<Renderer>().enabled = false;
			}
		} else {
			if ( GetComponent<Renderer>() != null ) {
				GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			}
			
			if ( transform.parent != null && transform.parent.GetComponent<Renderer>() != null ) {
				transform.parent.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			}
		}
	}
	
	public override void onUpdate () {
		myTransform.position = DayCycleUtil.calcPos( MyGameMgr.getPercentDay(), vPos );
	}
}
