/*
 * Trigger volumes that act on actors on the actor layer. EnvironmentEffectActor filters enter and
 * exit events and passes them to the virtual onEffectEnter and onEffectExit. Its subclasses damage
 * actors with a per-actor cooldown, damage only while a physics body moves, spray on a timed
 * grow-and-shrink cycle, kill outright or teleport. EnvironmentEffectTrap is a separate component.
 * It ignores the player, applies a talent once to each actor it records and moves a part while any
 * actor is recorded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class EnvironmentEffectActor : MonoBehaviour {
	public GameObject objEffectPrefab;
	public bool playerOnly = false;
	public float effectDuration = 2.0f;
	
	void OnTriggerEnter(Collider other) {
		// Nothing happens until the game manager exists.
		if(GameMgr.instance == null) {
			return;
		}

		if(other.gameObject.layer==MyGameMgr.LAYER_ACTOR) {
			GameActor actor = other.gameObject.GetComponent<GameActor>();
			if(actor!=null && !actor.isDead) {	
				// With playerOnly set, only the actor the player currently controls triggers the
				// effect; dead actors are always skipped.
				if(playerOnly) {
					if(actor==PlayerInterface.instance.currentActor) {
						onEffectEnter(actor);
					}
				} else {
					onEffectEnter(actor);
				}
			}	
		}
	}

	protected virtual void onEffectEnter(GameActor actor) {
		createEffect(actor.myTransform.position);
	}
	
	/// <summary>
	/// Unlike entry, exit does not check for dead actors, so an actor that dies inside still gets
	/// an exit.
	/// </summary>
	void OnTriggerExit(Collider other) {
		if(GameMgr.instance == null) {
			return;
		}
		
		if(other.gameObject.layer==MyGameMgr.LAYER_ACTOR) {
			GameActor actor = other.gameObject.GetComponent<GameActor>();
			if(actor!=null) {	
				// Both branches call onEffectExit, so exit goes to every actor whatever playerOnly
				// says.
				if(playerOnly && actor==PlayerInterface.instance.currentActor) {
					onEffectExit(actor);
				} else {
					onEffectExit(actor);
				}
			}		
		}
	}

	protected virtual void onEffectExit(GameActor actor) {
		
	}
	
	public void createEffect() {
		createEffect(transform.position);
	}
		
	/// <summary>
	/// Spawns the prefab at pos; does nothing without a prefab, and nothing here removes the
	/// spawned object.
	/// </summary>
	public void createEffect(Vector3 pos) {
		if(objEffectPrefab!=null) {
			GameObject objHealEffect = (GameObject)Instantiate(objEffectPrefab);
			objHealEffect.transform.position = pos;
		}
	}
}

public class EnvironmentEffectDamage : EnvironmentEffectActor {
	public int minDamage = 50;
	public int maxDamage = 100;
	public bool isPercentage;
	public bool returnOnHit;
	public bool hitEffectCenter;
	public bool knockdown;
	/// <summary>
	/// Zero or less turns the per-actor cooldown off.
	/// </summary>
	public float minInterval;

	/// <summary>
	/// Last accepted hit time per actor; nothing here removes entries.
	/// </summary>
	protected Dictionary<GameActor,float> dictActorEnter = new Dictionary<GameActor, float>();
	protected GameActor tmpActor;
	protected float timeEnter;
	
	protected override void onEffectEnter(GameActor actor) {
		// With minInterval 1 and a hit at 5.0, a re-entry at 5.6 is ignored and one at 6.2 deals
		// damage; only accepted hits update the stored time.
		if(dictActorEnter.TryGetValue(actor,out timeEnter)) {
			if(minInterval>0 && Time.time-timeEnter<minInterval) {
				Debug.Log("Ignore EFFECT");
				return;
			}

		}
		dictActorEnter[actor] = Time.time;
		
		applyDamage(actor);
		
		if(hitEffectCenter) {
			createEffect(actor.myTransform.position+actor.getCharacterController().center);
		} else {
			createEffect(actor.myTransform.position);
		}
	}
	
	protected void applyDamage(GameActor actor) {
		actor.isSneaking = false;
		if(isPercentage) {
			
			// Percentage mode treats the bounds as percent of max health: 50 and 100 with max
			// health 200 give 100..200, and the integer Random.Range excludes the upper bound.
			int min =(int)(minDamage*0.01f*actor.getMaxHealth());
			int max = (int)(maxDamage*0.01f*actor.getMaxHealth());
			actor.applyHealthChange(-1 * Random.Range(min,max),null);
		} else {
			actor.applyHealthChange(-1 * Random.Range(minDamage,maxDamage),null);
		}
		
		actor.gameModel.playSound(SoundPoolCombatSource.EventId.PAIN);	
		actor.gameModel.playSound(SoundPoolCombatTarget.EventId.HIT);
		
		// Flattened direction from the collider centre to the actor; a positive dot means the
		// actor faces away from the source, which picks the forward hit animations.
		Vector3 dir = actor.myTransform.position - GetComponent<Collider>().bounds.center;
		dir.y = 0;
		if(Vector3.Dot(dir.normalized,actor.myTransform.forward)>0) {
			if(knockdown) {
				actor.gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.KnockdownForward,true);
			} else {
				actor.gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.HitBigForward,true);
			}
		} else {
			if(knockdown) {
				actor.gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.Knockdown,true);
			} else {
				actor.gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.HitBig,true);
			}
		}
		
		// Sends this object back to the pool after a single hit.
		if(returnOnHit) {
			ObjectPoolMgr.instance.returnObject(gameObject);
		}		
		
	}
	
 }

/// <summary>
/// Reads the rigidbody from the root once and caches it; with no rigidbody it behaves like plain
/// damage.
/// </summary>
public class EnvironmentEffectDamagePhysics : EnvironmentEffectDamage {
	public float minVelocity = 0.3f;
	
	protected Rigidbody rb;
	
	protected override void onEffectEnter(GameActor actor) {
		if(rb==null) {
			rb = transform.root.GetComponent<Rigidbody>();
		}
		
		if(rb!=null) {
			// A sleeping or too-slow body deals nothing and leaves the cooldown time unchanged.
			if(rb.IsSleeping()) {
				return;
			}
			
			if(rb.velocity.magnitude<minVelocity) {
				return;
			}
		}
		
		
		if(dictActorEnter.TryGetValue(actor,out timeEnter)) {
			if(minInterval>0 && Time.time-timeEnter<minInterval) {
				return;
			}
			
		}
		dictActorEnter[actor] = Time.time;
		
		applyDamage(actor);
		
		if(hitEffectCenter) {
			createEffect(actor.myTransform.position+actor.getCharacterController().center);
		} else {
			createEffect(actor.myTransform.position);
		}
	}
}

public class EnvironmentEffectDamageSprayer : EnvironmentEffectDamage {
	public float sprayDelay = 2;
	public float sprayDuration = 1;
	public ParticleSystem particleSprayer;
	/// <summary>
	/// A value above zero holds each spray cycle until the player is within this distance.
	/// </summary>
	public float sprayPlayerRange;
	
	protected BoxCollider box;
	/// <summary>
	/// Full spray length, taken from the box collider's z size on the first enable.
	/// </summary>
	protected float spraySize = 4;
	protected Vector3 boxSize;
	
	/// <summary>
	/// Damage is accepted only while this is true, during the spraying part of the cycle.
	/// </summary>
	protected bool ready;
	
	protected Transform myTransform;
	
	void Awake() {
		myTransform = transform;
		ready = false;
	}
	
	protected override void onEffectEnter(GameActor actor) {
		if(!ready) {
			Debug.Log("Ignore EFFECT not ready");
			return;
		}
		
		if(dictActorEnter.TryGetValue(actor,out timeEnter)) {
			if(minInterval>0 && Time.time-timeEnter<minInterval) {
				Debug.Log("Ignore EFFECT no interval");
				return;
			}
		}
		
		dictActorEnter[actor] = Time.time;
		
		applyDamage(actor);
		createEffect(box.ClosestPointOnBounds(actor.myTransform.position));
	}
	
	/// <summary>
	/// On the first enable the box length is stored and the box is collapsed to zero depth.
	/// </summary>
	void OnEnable() {
		if(box==null) {
			box = GetComponent<BoxCollider>();
			boxSize = box.size;
			spraySize = box.size.z;
			boxSize.z = 0;
			box.center = new Vector3(box.center.x,box.center.y,boxSize.z*0.5f);
			box.size = boxSize;			
		}
		
		// Each enable starts a new cycle in the not-ready state.
		ready = false;
		particleSprayer.enableEmission = false;
		StartCoroutine(doUpdateSprayer());
	}
	
	IEnumerator doUpdateSprayer() {
		while(true) {
			if(sprayPlayerRange>0) {
				while(Vector3.Distance(myTransform.position,PlayerInterface.instance.currentActor.myTransform.position)>sprayPlayerRange) {
					yield return null;
				}
			}
			
			boxSize.z = 0;
			box.center = new Vector3(box.center.x,box.center.y,boxSize.z*0.5f);
			box.size = boxSize;
			
			// The delay is randomised by up to a second either way: sprayDelay 2 waits between 1
			// and 3 seconds.
			yield return new WaitForSeconds(sprayDelay + Random.Range(-1f,1f));
			particleSprayer.enableEmission = true;
			ready = true;
			
			if(GetComponent<AudioSource>() != null) {
				GetComponent<AudioSource>().Play();
				
			}
			
			float t=0;
			float timeElapsed = 0;
			bool doneSpraying = false;
			
			// In the first half the box grows from 0 to spraySize with its near face kept at z 0;
			// in the second half emission stops and the box shrinks with its far face kept at
			// spraySize. For example, at t 0.75 the size is half of spraySize and the centre is at
			// 0.75 of it.
			while(!doneSpraying) {
				t = timeElapsed/sprayDuration;
				// t is capped at 1 so the last pass leaves the box at zero depth.
				if(t>=1) {
					doneSpraying = true;
					t=1;
				}
				
				if(t<=0.5f) {
					boxSize.z = Mathf.Lerp(0,spraySize,t*2);
					box.center = new Vector3(box.center.x,box.center.y,boxSize.z*0.5f);
				} else {
					particleSprayer.enableEmission = false;
					boxSize.z = Mathf.Lerp(spraySize,0,(t-0.5f)/0.5f);
					box.center = new Vector3(box.center.x,box.center.y,spraySize-boxSize.z*0.5f);
				}
				box.size = boxSize;
				timeElapsed+=Time.deltaTime;			
				yield return null;
			}
			
			ready = false;
			particleSprayer.enableEmission = false;
		}
	}
}

public class EnvironmentEffectDeathZone : EnvironmentEffectActor {
	/// <summary>
	/// Subtracts one more than max health, enough to take even a full-health actor below zero.
	/// </summary>
	protected override void onEffectEnter(GameActor actor) {
		createEffect(actor.myTransform.position);
		actor.applyHealthChange(-1 * (actor.getMaxHealth()+1),null);
	}
}

public class EnvironmentEffectTeleport : EnvironmentEffectActor {
	public Transform tDestination;
	
	/// <summary>
	/// The effect appears where the actor left, and then the actor is moved to the destination.
	/// </summary>
	protected override void onEffectEnter(GameActor actor) {
		createEffect(actor.myTransform.position);
		actor.myTransform.position = tDestination.position;
	}
}

/// <summary>
/// Standalone trap that reacts only to non-player actors.
/// </summary>
public class EnvironmentEffectTrap : MonoBehaviour {
	public GameObject objEffectPrefab;
	public string talentId;
	public int talentRank;
	public Transform tMovingPart;
	public Transform tMovingPartDest;
	public float effectDuration = 2.0f;
	
	/// <summary>
	/// Each actor is listed on its first entry and not removed here, so the talent is applied to it
	/// only once.
	/// </summary>
	protected List<GameActor> listActors = new List<GameActor>();
	
	void OnTriggerEnter(Collider other) {
		if(GameMgr.instance == null) {
			return;
		}
		
		if(other.gameObject.layer==MyGameMgr.LAYER_ACTOR) {
			GameActor actor = other.gameObject.GetComponent<GameActor>();
			if(actor!=null && !actor.isDead && !actor.isPlayer()) {	
				if(!listActors.Contains(actor)) {
					onEffectEnter(actor);
				}
			}	
		}
	}

	protected virtual void onEffectEnter(GameActor actor) {
		listActors.Add(actor);
		createEffect(actor.myTransform.position);
		// Takes the talent level by rank index from the definition named by talentId and releases
		// it on the actor.
		TalentLevel talent = TalentDefMgr.getTalentDef(talentId).talentLevels[talentRank];
		TalentActivation poison = new TalentActivation(actor,talent);
		poison.releaseOnActor(actor);
	}
	
	void Update() {
		 if(listActors.Count>0) {
			// Once any actor is listed, the moving part eases toward its destination, covering a
			// share of the remaining distance each frame.
			tMovingPart.position = Vector3.Lerp(tMovingPart.position,tMovingPartDest.position,Time.deltaTime * 3);
		} else {
			
		}
	}
	
	void OnTriggerExit(Collider other) {
		if(GameMgr.instance == null) {
			return;
		}
		
		if(other.gameObject.layer==MyGameMgr.LAYER_ACTOR) {
			GameActor actor = other.gameObject.GetComponent<GameActor>();
			if(actor!=null && !actor.isPlayer()) {	
				onEffectExit(actor);			
			}		
		}
	}
	
	protected virtual void onEffectExit(GameActor actor) {
		
	}
	
	public void createEffect() {
		createEffect(transform.position);
	}
	
	public void createEffect(Vector3 pos) {
		if(objEffectPrefab!=null) {
			GameObject objHealEffect = (GameObject)Instantiate(objEffectPrefab);
			objHealEffect.transform.position = pos;
		}
	}
}
