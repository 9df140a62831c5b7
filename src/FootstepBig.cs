/*
 * Plays a heavy footstep for the actor given to init. When stepping is allowed, it waits until
 * more than minInterval seconds and minMoveDist units have passed since the last step. Then, if
 * ground lies within distance below, it plays the audio, shakes the camera and spawns a pooled
 * particle.
 */
using UnityEngine;



public class FootstepBig : MonoBehaviour {
	public GameObject prefabParticle;
	
	protected float timeLastStep = 0.0f;
	protected bool playFootsteps;
	protected RaycastHit hitInfo;
	public	float moveSpeedScaleThreshold = 0.05f;
	public float	minMoveDist = 4.0f;
	public float    minInterval = 1.0f;

	public Vector2 camShake = new Vector2( 0.1f, 0.3f );
	
	protected Vector3 lastSoundPos;
	protected bool readyToStep;
	
	public float distance = 0.5f;
	public bool requireMoving = true;
	protected Transform myTransform;
	
	protected GameActor actor;
	/// <summary>
	/// Update does nothing until this supplies an actor.
	/// </summary>
	public void init( GameActor actor ) {
		this.actor = actor;
	}

	void	Awake() {
		myTransform = transform;
	}
	
	void Update() {
		if (actor == null)
			return;
		
		playFootsteps = false;
		// With requireMoving off, steps are allowed whatever the movement state or grounding.
		if (requireMoving == false) {
			playFootsteps = true;
		} else {
			if (actor.moveStateBase == Actor.MoveState.NORMAL) {
				if (actor.getCharacterController().isGrounded == true)
					playFootsteps = true;
			}
		}
		
		if (playFootsteps == false) {
			return;
		}
		
		if (readyToStep == false) {
			// readyToStep latches once both limits are met and stays set until a ground hit uses
			// it; with the defaults that means over 1 second and over 4 units.
			if (Time.time - timeLastStep > minInterval && Vector3.Distance(lastSoundPos, myTransform.position) > minMoveDist) {
				readyToStep = true;
			}
		}
		
		if (readyToStep == false) {
			return;
		}
		if ( Physics.Raycast( myTransform.position, -Vector3.up, distance, MyGameMgr.layerMaskWorld))
		{
			GetComponent<AudioSource>().Play();
			CameraMgr.instance.shakeCamera( myTransform.position, camShake.x, camShake.y );
			
			if (prefabParticle != null) {
				GameObject go = ObjectPoolMgr.instance.retrieveAutoObject(prefabParticle);
				go.transform.position = myTransform.position;
				ObjectPoolMgr.instance.returnObject(go, 2.0f, 1.0f);
			}
			
			
			lastSoundPos = myTransform.position;
			readyToStep = false;
			timeLastStep = Time.time;
		}
	}

	void OnDrawGizmosSelected() {
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine( transform.position, transform.position + -distance * Vector3.up );
	}
}
