/*
 * Tracks every actor inside a water trigger frame by frame, driving swimming state, a surface
 * ring, fog, looped sound and vertical motion. onEffectEnter, only in the PLAY state, creates one
 * ring and one WaterEffectInfo per actor and starts trackWater for it. That coroutine keeps
 * running only while the actor is still a key in dictWaterInfo, so onEffectExit ends it by
 * removing the key. Each frame the coroutine reads water depth and surface height from
 * MyGameMgr.isWater. It then sorts the actor into deep water, shallow water or out of water.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Per-actor record; isInWater keeps last frame's result so the exit clip plays once, on the frame
/// the actor leaves.
/// </summary>
public class WaterEffectInfo {
	public bool isInWater;
	public GameObject objRing;
}

public class EnvironmentEffectWater : EnvironmentEffectActor {
	public GameObject prefabWaterRing;
	public Color fogColor = new Color(0.2f,0.2f,0.32f,1);
	public AudioClip clipSwim;
	public AudioClip clipExit;
	
	/// <summary>
	/// Having a key here is what keeps that actor's trackWater loop alive.
	/// </summary>
	protected Dictionary<GameActor,WaterEffectInfo> dictWaterInfo = new Dictionary<GameActor, WaterEffectInfo>();
	protected Vector3 posRing;
	/// <summary>
	/// Shared scratch slot that every TryGetValue overwrites; it is only valid within one loop
	/// pass, before the next yield.
	/// </summary>
	protected WaterEffectInfo tmpWaterInfo;
	
	/// <summary>
	/// Makes sure an AudioSource exists; linear rolloff is set only when one is added here, and
	/// looping is always turned on.
	/// </summary>
	void Awake() {
		if(GetComponent<AudioSource>()==null) {
			gameObject.AddComponent<AudioSource>();
			GetComponent<AudioSource>().rolloffMode = AudioRolloffMode.Linear;
		}
		GetComponent<AudioSource>().playOnAwake = false;
		GetComponent<AudioSource>().loop = true;
	}
	
	void Start () {
	
	}
	
	/// <summary>
	/// Out values from isWater, shared by every running coroutine and refreshed before each use.
	/// </summary>
	private float waterDepth;
	private float surfaceY;
	
	protected override void onEffectEnter(GameActor actor) {
		// Entries outside play mode are ignored, so no ring or tracking is created.
		if(MyGameMgr.globalState!=MyGameMgr.GlobalState.PLAY) {
			return;
		}
		
		// A repeated enter for an actor already tracked does nothing, which keeps it to one ring
		// and one coroutine per actor.
		if(!dictWaterInfo.ContainsKey(actor)) {
			GameObject objRing = (GameObject)Instantiate(prefabWaterRing);
			tmpWaterInfo = new WaterEffectInfo();
			tmpWaterInfo.objRing = objRing;
			tmpWaterInfo.isInWater = false;
			dictWaterInfo.Add(actor,tmpWaterInfo);
			StartCoroutine(trackWater(actor));
		}		
	}
	
	protected override void onEffectExit (GameActor actor)
	{
		// Stopping emission lets existing particles fade before the ring is destroyed 2 seconds
		// later.
		if(dictWaterInfo.TryGetValue(actor,out tmpWaterInfo)) {
			tmpWaterInfo.objRing.GetComponent<ParticleEmitter>().emit = false;
			Destroy(tmpWaterInfo.objRing,2);
		}
		// Removing the key makes trackWater exit at its next loop check.
		dictWaterInfo.Remove(actor);
		
		if(actor.isPlayer()) {
			stopWaterSound();
		}
	}
	
	protected IEnumerator trackWater(GameActor actor) {
		while(dictWaterInfo.TryGetValue(actor,out tmpWaterInfo)) {
			// A destroyed actor transform drops the entry and stops tracking at once.
			if(actor.myTransform==null) {
				dictWaterInfo.Remove(actor);
				yield break;
			}
			
			posRing = actor.myTransform.position;
			MyGameMgr.getInstance().isWater(actor.myTransform.position,out waterDepth,out surfaceY);
			actor.waterDepth = waterDepth;
			// Deep branch: depth above 1 while not climbing or dead, e.g. depth 1.5 swims, 0.5
			// wades, 0.05 counts as out.
			if(waterDepth>1.0f && !actor.isClimbing && !actor.isDead) {
				// More than 2 below the surface the ring is pushed far down out of view; otherwise
				// it sits just above the surface, 0.5 ahead of the actor.
				if(actor.myTransform.position.y < surfaceY-2.0f) {
					//hide ring
					posRing.y = -9999;
				} else {
					posRing.y = surfaceY+0.04f;
					posRing += actor.myTransform.forward*0.5f;
				}
				
				// With surfaceY 10, an actor at 8.5 is under 8.65 and counts as underwater, while
				// one at 9 does not.
				if(actor.myTransform.position.y < surfaceY-1.35f) {
					actor.isUnderwater = true;
				} else {
					actor.isUnderwater = false;
				}
				
				if(!actor.isSwimming) {
					onStartSwimming(actor);
				}
				tmpWaterInfo.isInWater = true;
				if(actor.isPlayer()) {
					playWaterSound(clipSwim);
					// Fog follows the camera height rather than the actor's, so it switches only
					// when the view itself goes below the surface.
					if(CameraMgr.instance.camMain.transform.position.y < surfaceY) {
						MyGameMgr.getInstance().applyCustomFog(fogColor,0,40);
					} else {
						MyGameMgr.getInstance().applyDefaultFog();
					}

				}
			} else if(waterDepth>0.1f && !actor.isClimbing && !actor.isDead) {
				posRing.y = surfaceY+0.04f;
				posRing += actor.myTransform.forward*0.5f;
				if(actor.isSwimming) {
					onStopSwimming(actor);
				}
				tmpWaterInfo.isInWater = true;
				
				if(actor.isPlayer()) {
					MyGameMgr.getInstance().applyDefaultFog();
					stopWaterSound();
				}
			} else {
				//hide ring
				posRing.y = -10000;
				if(actor.isSwimming) {
					onStopSwimming(actor);
				}
				
				// Plays only on the out-of-water frame right after an in-water one; sneaking
				// actors or a missing clip skip it.
				if(tmpWaterInfo.isInWater && !actor.isSneaking && clipExit!=null) {
					SoundPoolMgr.instance.playClip(actor.gameObject,clipExit);
				}
				tmpWaterInfo.isInWater = false;
				if(actor.isPlayer()) {
					MyGameMgr.getInstance().applyDefaultFog();
					stopWaterSound();
				}
	
			}
			
			tmpWaterInfo.objRing.transform.position = posRing;
			// Ripples emit only while in water and moving.
			if(!tmpWaterInfo.isInWater) {
				tmpWaterInfo.objRing.GetComponent<ParticleEmitter>().emit = false;
			} else {
				if(actor.moveDir==Vector3.zero) {
					tmpWaterInfo.objRing.GetComponent<ParticleEmitter>().emit = false;
				} else {
					tmpWaterInfo.objRing.GetComponent<ParticleEmitter>().emit = true;
				}
				
				if(actor.myTransform.position.y > surfaceY-1.1f) {
					actor.moveY = Mathf.Clamp(actor.moveY,-1,0);
					actor.moveY += GameActor.DEFAULT_GRAVITY*(actor.myTransform.position.y-(surfaceY-1.1f))*Time.deltaTime;
				} else  {
					actor.moveY = Mathf.Lerp(actor.moveY,0,Time.deltaTime);
				}
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Changes the clip only when it differs and starts play only when stopped, so calling this
	/// every frame does not restart the loop.
	/// </summary>
	protected void playWaterSound(AudioClip clip) {
		if(GetComponent<AudioSource>().clip!=clip) {
			GetComponent<AudioSource>().clip = clip;			
		}
		
		if(!GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().Play();		
		}
	}
	
	protected void stopWaterSound() {
		if(GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().Stop();
		}		
	}
	
	/// <summary>
	/// Spawns the entry effect at the current ring position and marks this volume as the owner of
	/// the actor's swim state.
	/// </summary>
	protected void onStartSwimming(GameActor actor) {
		if(actor==null) {
			return;
		}
		if(!actor.isSwimming) {		
			createEffect(posRing);
		}
		print("onStartSwimming: "+actor.name);
		
		actor.isSwimming = true;
		actor.waterEffect = this;
		StartCoroutine(doUpdateAnimTree(actor));
		
	}
	
	/// <summary>
	/// Waits one frame before resetting the animator so the changed swim flags are in place.
	/// </summary>
	IEnumerator doUpdateAnimTree(GameActor actor) {
		yield return null;
		actor.gameModel.animatorGameModel.resetAnimationState();
	}

	/// <summary>
	/// Only the volume that owns the actor's swim state clears it, so overlapping water volumes do
	/// not undo each other.
	/// </summary>
	private void onStopSwimming(GameActor actor) {
		if(actor.waterEffect==this) {
			actor.isSwimming = false;
			actor.isUnderwater = false;
			actor.waterEffect = null;
			StartCoroutine(doUpdateAnimTree(actor));
		}
	}

}
