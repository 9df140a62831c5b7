/*
 * Wraps a model's legacy Animation component (and an optional Animator) so gameplay code can play,
 * queue, blend and inspect clips by name or by tag. Tags are indexed from AnimGroup configs into a
 * tag-to-list map, and tag lookups pick one config at random before handing its name to the
 * name-based methods. Playing a clip through queueAnimation or the delayed coroutine also rolls
 * for a pooled combat sound and forwards any AnimMove from the model definition to the registered
 * move handler. init must run first, because the legacy calls read the Animation component found
 * there. While isMecanim is true, the legacy playback methods return early with null, false or
 * zero.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ActorModelLegacy : MonoBehaviour
{
	/// <summary>
	/// When true, the legacy playback methods below return early, leaving playback to the Animator.
	/// </summary>
	public bool isMecanim = false;
	/// <summary>
	/// Selects which combat-source sound pool playAnimSound plays through.
	/// </summary>
	public SoundPoolCombatSource.PoolId combatSourcePoolId = SoundPoolCombatSource.PoolId.NONE;
	public SoundPoolCombatTarget.PoolId combatTargetPoolId = SoundPoolCombatTarget.PoolId.NONE;

	protected Animation modelAnimation = null;
	protected Transform myTransform = null;
	protected ActorModelDef modelDef = null;
	protected AnimationMoveHandler animMoveHandler = null;

	/// <summary>
	/// Each tag maps to a list so one tag can hold several alternative configs; getAnimByTag picks
	/// among them.
	/// </summary>
	protected Dictionary<string, List<AnimConfig>> dictTag = new Dictionary<string, List<AnimConfig>>();	// support multiple anims for same animTag (which acts as a key)
	/// <summary>
	/// Written only in the editor, by queueAnimation, before the clip is checked, so it records
	/// requested names even when the clip is missing.
	/// </summary>
	protected string lastAnimQueued = null;
	[HideInInspector]
	public Animator animator = null;
	/// <summary>
	/// Shared scratch slots reused by the tag lookups; each lookup overwrites them, so their
	/// contents are valid only until the next tag call.
	/// </summary>
	protected AnimConfig scratchAnimConfig = null;
	protected List<AnimConfig> scratchList = null;						// no new memory

	/// <summary>
	/// Must run before the animation methods. GetComponentInChildren also searches this object
	/// itself, while the Animator is taken only from this object.
	/// </summary>
	public virtual void init()
	{
		myTransform = transform;
		
		modelAnimation = (Animation)GetComponentInChildren(typeof(Animation));
		
		animator = GetComponent<Animator>();
	}
	
	public Animation getModelAnimation()
	{
		return modelAnimation;
	}

	/// <summary>
	/// Does nothing unless a model definition exists and this object has an AudioSource, since the
	/// pool plays through the caller's source.
	/// </summary>
	public void playAnimSound(string animName)
	{
		if(modelDef == null)
		{
			return;
		}

		if(gameObject.GetComponent<AudioSource>() == null)
		{
			return;		// pool uses the audio source for the caller; not all models use audio
		}

		AnimSound animSound = modelDef.getAnimSound(animName);
		if(animSound != null)
		{	
			// Range(0,100) returns an integer from 0 to 99, so a percent of 25 plays on 25 of 100
			// rolls, 100 always plays and 0 never does.
			if(UnityEngine.Random.Range(0,100) < animSound.percent)
				SoundPoolMgr.instance.getSoundPoolCombatSource(combatSourcePoolId).playPoolClip(gameObject, animSound.eventId, animSound.delay);
		}
	}
	
	/// <summary>
	/// The handler receives each AnimMove that processAnimMove finds for a clip as it starts
	/// playing.
	/// </summary>
	public void setAnimationMoveHandler(AnimationMoveHandler moveHandler)
	{
		animMoveHandler = moveHandler;
	}
	
	/// <summary>
	/// Silently does nothing until both a model definition and a move handler exist; clips without
	/// an AnimMove entry are ignored.
	/// </summary>
	protected void processAnimMove(string animName)
	{
		if(modelDef == null)
		{
			return;
		}
		if(animMoveHandler == null)
		{
			return;
		}

		AnimMove animMove = modelDef.getAnimMove(animName);
		if(animMove != null)
		{
			animMoveHandler(animMove);
		}
	}
	
	/// <summary>
	/// No-op when init found no Animator on this object.
	/// </summary>
	public void setAnimatorParam(string name, float val)
	{
		if(animator == null)
		{
			return;
		}

		animator.SetFloat(name, val);
	}

	//--------------------------------------------------

	public void clearTagIndex()
	{
		dictTag.Clear();
	}

	/// <summary>
	/// Clears every tag used in the group before indexing any of them, so several configs sharing
	/// one tag within the group accumulate into one list; clearing and indexing per config would
	/// keep only the last one. Tags not in the group keep their old entries.
	/// </summary>
	public void configureTagIndex(AnimGroup animGroup)
	{
		foreach(AnimConfig animConfig in animGroup.listAnimConfig)
		{
			clearOverriddenTags(animConfig);
		}

		foreach(AnimConfig animConfig in animGroup.listAnimConfig)
		{
			indexAnimConfig(animConfig);
		}
	}

	/// <summary>
	/// Empties the existing list for the config's tag but keeps the key; configs with a null or
	/// empty tag are never indexed.
	/// </summary>
	public void clearOverriddenTags(AnimConfig animConfig)
	{
		if(animConfig.tag == null || animConfig.tag == string.Empty)
		{
			return;
		}
		
		if(dictTag.TryGetValue(animConfig.tag, out scratchList) == true)
		{
			scratchList.Clear();
		}
	}

	/// <summary>
	/// Appends the config to its tag's list, skipping one already in it, or creates the list on
	/// first use of the tag.
	/// </summary>
	public void indexAnimConfig(AnimConfig animConfig)
	{
		if(animConfig.tag == null || animConfig.tag == string.Empty)
		{
			return;
		}

		if(dictTag.TryGetValue(animConfig.tag, out scratchList) == true)
		{
			if(scratchList.Contains(animConfig) == false)
			{
				scratchList.Add(animConfig);
			}
		}
		else
		{
			scratchList = new List<AnimConfig>();
			scratchList.Add(animConfig);
			dictTag.Add(animConfig.tag, scratchList);
		}
	}

	/// <summary>
	/// Returns null for an unknown tag. Random.Range with integer bounds excludes the upper bound,
	/// so with three configs it picks index 0, 1 or 2 with equal chance.
	/// </summary>
	public AnimConfig getAnimByTag(string animTag)
	{
		if(dictTag.TryGetValue(animTag, out scratchList) == true)
		{
			if(scratchList.Count > 1)
			{
				return scratchList[UnityEngine.Random.Range(0, scratchList.Count)]; 	// pick a random one if more than 1
			}
			
			return scratchList[0];
		}

		return null;
	}

	public void configureAnimsByTag(string animTag, int animLayer, WrapMode wrap)
	{
		configureAnimsByTag(animTag, animLayer, wrap, false);
	}

	/// <summary>
	/// Applies the layer, wrap and blend mode to every config under the tag, then each config's own
	/// speed; an unknown tag does nothing.
	/// </summary>
	public void configureAnimsByTag(string animTag, int animLayer, WrapMode wrap, bool blendAdditive)
	{
		if(dictTag.TryGetValue(animTag, out scratchList) == true)
		{
			foreach(AnimConfig animConfig in scratchList)
			{
				configureAnim(animConfig.name, animLayer, wrap, blendAdditive);
				setAnimSpeed(animConfig.name, animConfig.speed);
			}
		}
	}
	
	public void configureAnim(string animName, int animLayer, WrapMode wrap)
	{
		configureAnim(animName, animLayer, wrap, false);
	}

	/// <summary>
	/// Missing clips are skipped. The blend mode is set on every call, so a later non-additive call
	/// undoes an earlier additive one.
	/// </summary>
	public void configureAnim(string animName, int animLayer, WrapMode wrap, bool blendAdditive)
	{
		if(isMecanim == true)
		{
			return;
		}

		if(modelAnimation[animName] != null)
		{
			modelAnimation[animName].wrapMode = wrap;
			modelAnimation[animName].layer = animLayer;

			if(blendAdditive)
			{
				modelAnimation[animName].blendMode = AnimationBlendMode.Additive;
			}
			else
			{
				modelAnimation[animName].blendMode = AnimationBlendMode.Blend;
			}
		}
	}
	
	/// <summary>
	/// Missing clips are ignored.
	/// </summary>
	public void setAnimSpeed(string animName, float f)
	{
		if(isMecanim == true)
		{
			return;
		}

		if(modelAnimation[animName] != null)
		{
			modelAnimation[animName].speed = f;
		}
	}
	
	/// <summary>
	/// Fades the clip's weight to zero over the library's default fade length rather than stopping
	/// it at once; the overload below takes the fade length.
	/// </summary>
	public void blendOut(string animName)
	{
		if(isMecanim == true)
		{
			return;
		}

		if(modelAnimation[animName] != null)
		{
			modelAnimation.Blend(animName,0.0f);
		}
	}
	
	public void blendOut(string animName, float time)
	{
		if(isMecanim == true)
		{
			return;
		}

		if(modelAnimation[animName] != null)
		{
			modelAnimation.Blend(animName,0.0f,time);
		}
	}
	
	/// <summary>
	/// Stops only the named clip; the parameterless overload stops every clip on the component.
	/// </summary>
	public void stopAnimation(string animName)
	{
		if(isMecanim == true)
		{
			return;
		}

		if(modelAnimation != null)
		{
			modelAnimation.Stop(animName);
		}
	}

	public void stopAnimation()
	{
		if(isMecanim == true)
		{
			return;
		}

		if(modelAnimation != null)
		{
			modelAnimation.Stop();
		}
	}
	
	/// <summary>
	/// Limits the clip to t and the transforms under it, so it can be layered onto part of the
	/// skeleton; a null t or missing clip is ignored.
	/// </summary>
	public void addAnimationMixer(string animName, Transform t)
	{
		if(isMecanim == true)
		{
			return;
		}

		if(modelAnimation[animName] != null && t != null)
		{
			modelAnimation[animName].AddMixingTransform(t);
		}
	}
	
	// time range: 0 - 1
	public bool isPlayingAnim(string animName)
	{
		return isPlayingAnim(animName, 0.0f, 1.0f);
	}
	
	/// <summary>
	/// A clip counts as playing only if its weight is at least 0.1 and its normalizedTime lies
	/// strictly between minTime and maxTime. With the defaults 0 and 1, a clip exactly at 0, or a
	/// looping clip at 1.4 in its second cycle, returns false.
	/// </summary>
	public bool isPlayingAnim(string animName, float minTime, float maxTime)
	{
		if(isMecanim == true)
		{
			return false;
		}

		if(modelAnimation[animName] == null)
		{
			return false;
		}
		
		if(modelAnimation[animName].weight < 0.1f)
		{
			return false;
		}

		float time = modelAnimation[animName].normalizedTime;
		if(time > minTime && time < maxTime)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// The config is picked as in getAnimByTag, so with several configs under the tag the rewound
	/// clip is chosen at random.
	/// </summary>
	public void rewindAnimationByTag(string animTag)
	{
		scratchAnimConfig = getAnimByTag(animTag);
		if(scratchAnimConfig != null)
		{
			rewindAnimation(scratchAnimConfig.name);
		}
	}
	
	public void rewindAnimation(string animName)
	{
		if(isMecanim == true)
		{
			return;
		}

		if(modelAnimation[animName] == null)
		{
			return;
		}
		
		modelAnimation.Rewind(animName);
	}
	
	/// <summary>
	/// The default cross-fade time is 0.3 seconds, the same as queueAnimation(string).
	/// </summary>
	public AnimationState queueAnimationByTag(string animTag)
	{
		return queueAnimationByTag(animTag, 0.3f);
	}
	
	public AnimationState queueAnimationByTag(string animTag, float blendTime)
	{
		scratchAnimConfig = getAnimByTag(animTag);
		if(scratchAnimConfig != null)
		{
			return queueAnimation(scratchAnimConfig.name, blendTime);
		}
		
		return null;
	}
	
	/// <summary>
	/// Also hands back the chosen config so the caller can read its settings; an unknown tag gives
	/// a null config and a null result.
	/// </summary>
	public AnimationState queueAnimationByTag(string animTag, out AnimConfig animConfig)
	{
		animConfig = getAnimByTag(animTag);
		if(animConfig != null)
		{
			return queueAnimation(animConfig.name);
		}

		return null;
	}

	public AnimationState queueAnimation(string animName)
	{
		return queueAnimation(animName, 0.3f);
	}
	
	// queue up an animation with a fall back anim in case the animName animation is missing
	public AnimationState queueAnimation(string animName, string animNameFallback)
	{
		if(isMecanim == true)		// unsupported
		{
			return null;
		}

		if(modelAnimation[animName] == null)
		{
			return queueAnimation(animNameFallback, 0.3f);
		}
		
		return queueAnimation(animName, 0.3f);
	}
	
	/// <summary>
	/// Cross-fades to the clip, then triggers its sound roll and AnimMove, and returns its
	/// AnimationState so callers can adjust it. A missing clip returns null with no effect besides
	/// the editor record.
	/// </summary>
	public AnimationState queueAnimation(string animName, float blendTime)
	{
		if(isMecanim == true)		// unsupported
		{
			return null;
		}

		if(Application.isEditor == true)
		{
			lastAnimQueued = animName;
		}
		
		if(modelAnimation[animName] == null)
		{
			return null;
		}
		
		modelAnimation.CrossFade(animName, blendTime);
		
		playAnimSound(animName);
		processAnimMove(animName);

		return modelAnimation[animName];
	}
	
	/// <summary>
	/// CrossFadeQueued starts the clip after the current ones finish, using a separate queued
	/// AnimationState, so the speed set on the named state is copied onto it. Unlike
	/// queueAnimation, no sound or AnimMove is triggered.
	/// </summary>
	public AnimationState queueAnimationSequenced(string animName, float blendTime)
	{
		if(isMecanim == true)		// unsupported
		{
			return null;
		}

		if(modelAnimation[animName] == null)
		{
			print("missing anim sequenced: "+animName);
			return null;
		}
		
		AnimationState animState = modelAnimation.CrossFadeQueued(animName, blendTime);
		animState.speed = modelAnimation[animName].speed;			// preserve anim playback speed
		
		return animState;
	}
	
	/// <summary>
	/// Only the clip check happens now; the sound roll, AnimMove and cross-fade wait delayTime
	/// seconds in a coroutine, which stops if this object is disabled or destroyed.
	/// </summary>
	public void queueAnimationDelayed(string animName, float blendTime, float delayTime)
	{
		if(isMecanim == true)		// unsupported
		{
			return;
		}

		if(modelAnimation[animName] == null)
		{
			print("****** Missing animation: "+animName+" on object: "+gameObject.name+" *******");
			return;
		}

		StartCoroutine(CoQueueAnimation(animName, blendTime, delayTime));
	}
	
	/// <summary>
	/// isMecanim is read again after the wait, so switching it during the delay skips the
	/// cross-fade but not the sound or move; the clip is not rechecked.
	/// </summary>
	public IEnumerator CoQueueAnimation(string animName, float blendTime, float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		
		playAnimSound(animName);
		processAnimMove(animName);

		if(isMecanim == false)		// unsupported
		{
			modelAnimation.CrossFade(animName, blendTime);
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Returns zero both for Mecanim models and for missing clips, so a zero result does not tell
	/// those apart from a zero-length clip.
	/// </summary>
	public float getAnimationLength(string animName)
	{
		if(isMecanim == true)
		{
			return 0.0f;
		}

		if(modelAnimation[animName] == null)
		{
			return 0.0f;
		}
		
		return modelAnimation[animName].length;
	}

	/// <summary>
	/// Debug dump of every tag and each config name listed under it.
	/// </summary>
	public void printTagIndex()
	{
		print("model: "+gameObject.name);
		foreach(KeyValuePair<string, List<AnimConfig>> kvp in dictTag)
		{
			foreach(AnimConfig anim in kvp.Value)
			{
				print("tag: "+kvp.Key+" = "+anim.name);
			}
		}
	}
}
