using System;
using UnityEngine;

/// <summary>
/// The sounds an actor's body makes when struck, one set per kind of body. A model picks its set
/// by combatTargetPoolId.
/// </summary>
[Serializable]
public class SoundPoolCombatTarget
{
	public enum PoolId
	{
		NONE,
	}

	public enum EventId
	{
		NONE,
		HIT,
	}

	public PoolId poolId = PoolId.NONE;
	public AudioClip[] clipsHit = new AudioClip[0];

	public SoundPoolCombatTarget(PoolId poolId)
	{
		this.poolId = poolId;
	}

	public AudioClip[] getClips(EventId eventId)
	{
		if (eventId == EventId.HIT)
		{
			return clipsHit;
		}
		return null;
	}

	public void playPoolClip(GameObject obj, EventId eventId)
	{
		SoundPoolMgr.instance.playRandomClip(obj, getClips(eventId), 0.0f);
	}
}
