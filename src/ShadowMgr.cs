/*
 * Acts as a single instance, but only in the PLAY state. At Start it creates a shadow-caster child
 * from a prefab. Every half second it points that caster at the current player actor and clears
 * the caster's target lists. When world shadows are enabled, it also adds world-layer objects
 * within maxDistanceFullShadow.
 */
using UnityEngine;

public class ShadowMgr : MonoBehaviour {
	public static ShadowMgr instance;
	public GameObject prefabShadowCaster;
	
	public bool enablePlayerShadow = true;
	public bool enableWorldObjectShadows;
	public float maxDistanceFullShadow = 20;
	public float maxDistanceSimpleShadow = 30;
	
	protected CharacterShadow cs;
	protected Vector3 defaultPos;
	
	/// <summary>
	/// Compares distance to the player, cut to an integer, so actors within one unit of each other
	/// compare equal.
	/// </summary>
	public static int Compare(GameActor actor1, GameActor actor2) {
			float dist1 = Vector3.Distance(actor1.myTransform.position,PlayerInterface.instance.currentActor.myTransform.position);
			float dist2 = Vector3.Distance(actor2.myTransform.position,PlayerInterface.instance.currentActor.myTransform.position);
			
			return (int)(dist1-dist2);
	}
	void Awake() {
		defaultPos = transform.position;
		// Cleared here and set only in Start during play, so instance stays null otherwise.
		instance = null;
	}
	void Start () {
		if(MyGameMgr.globalState!=MyGameMgr.GlobalState.PLAY) {
			return;
		}
	
		instance = this;

		GameObject obj = (GameObject)Instantiate(prefabShadowCaster);
		obj.transform.position = transform.position;
		obj.transform.parent = transform;
		cs = obj.GetComponent<CharacterShadow>();
			cs.setTarget(null);
			cs.enablePlayerShadow = enablePlayerShadow;
			
		updateShadowCasters();
		
		// Runs by name again after 0.5 seconds and every 0.5 seconds after that.
		InvokeRepeating("updateShadowCasters",0.5f,0.5f);
	}
	
	public void resetShadowCastPosition() {
		setShadowCastPosition(defaultPos);
	}
	
	/// <summary>
	/// Moves the manager and the caster together.
	/// </summary>
	public void setShadowCastPosition(Vector3 v) {
		transform.position = v;
		cs.transform.position = v;
	}
	
	public void updateShadowCasters() {
		cs.setTarget(PlayerInterface.instance.currentActor);
			
		cs.listTargets.Clear();
		cs.listTargetsFar.Clear();		
		cs.listTargetsWorld.Clear();
		
		
		if(enableWorldObjectShadows) {
			// Shifting 1 by the layer index builds a mask for the world-object layer only.
			Collider[] hitColliders = Physics.OverlapSphere(PlayerInterface.instance.currentActor.myTransform.position, maxDistanceFullShadow, 1 << MyGameMgr.LAYER_WORLD_OBJECT);
			for(int i=0;i<hitColliders.Length;i++) {
							cs.addTargetWorld(hitColliders[i].gameObject);
			}
		}
	}	
	
	RaycastHit hitInfo;
	float dist;
}
