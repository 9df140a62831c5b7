using System;
using UnityEngine;

/// <summary>
/// The sounds an actor makes itself in combat (attack shouts, exertion, pain, death), one set per
/// kind of voice. A model picks its set by combatSourcePoolId.
/// </summary>
[Serializable]
public class SoundPoolCombatSource
{
	public enum PoolId
	{
		NONE,
	}

	public enum EventId
	{
		NONE,
		ATTACK,
		EXERT,
		PAIN,
		DIE,
	}

	public PoolId poolId = PoolId.NONE;
	public AudioClip[] clipsAttack = new AudioClip[0];
	public AudioClip[] clipsExert = new AudioClip[0];
	public AudioClip[] clipsPain = new AudioClip[0];
	public AudioClip[] clipsDie = new AudioClip[0];

	public SoundPoolCombatSource(PoolId poolId)
	{
		this.poolId = poolId;
	}

	public AudioClip[] getClips(EventId eventId)
	{
		switch (eventId)
		{
			case EventId.ATTACK:
				return clipsAttack;
			case EventId.EXERT:
				return clipsExert;
			case EventId.PAIN:
				return clipsPain;
			case EventId.DIE:
				return clipsDie;
			default:
				return null;
		}
	}

	public void playPoolClip(GameObject obj, EventId eventId)
	{
		playPoolClip(obj, eventId, 0.0f);
	}

	/// <summary>
	/// Plays a random clip of the event on obj, after delay seconds. Events without clips play
	/// nothing.
	/// </summary>
	public void playPoolClip(GameObject obj, EventId eventId, float delay)
	{
		SoundPoolMgr.instance.playRandomClip(obj, getClips(eventId), delay);
	}

	/// <summary>
	/// Matches the enum name without regard to case; a null, empty or unknown name gives NONE.
	/// </summary>
	public static EventId convertEventId(string s)
	{
		if (s == null)
		{
			return EventId.NONE;
		}
		foreach (EventId id in Enum.GetValues(typeof(EventId)))
		{
			if (string.Equals(s, id.ToString(), StringComparison.OrdinalIgnoreCase))
			{
				return id;
			}
		}
		return EventId.NONE;
	}
}
