using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays one-shot sounds: combat sounds from the pools by PoolId, and single clips. A sound plays
/// on the caller's own AudioSource when it has one, else on one of a few pooled sources moved to
/// the caller's position.
/// </summary>
public class SoundPoolMgr : MonoBehaviour
{
	public static SoundPoolMgr instance;

	public List<SoundPoolCombatSource> listCombatSource = new List<SoundPoolCombatSource>();
	public List<SoundPoolCombatTarget> listCombatTarget = new List<SoundPoolCombatTarget>();
	public int pooledSourceCount = 8;
	public float maxDistance = 30.0f;

	protected List<AudioSource> listSources = new List<AudioSource>();
	protected int nextSource;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Never null: a PoolId without a configured pool gets an empty one, which plays nothing.
	/// </summary>
	public SoundPoolCombatSource getSoundPoolCombatSource(SoundPoolCombatSource.PoolId poolId)
	{
		foreach (SoundPoolCombatSource pool in listCombatSource)
		{
			if (pool.poolId == poolId)
			{
				return pool;
			}
		}
		SoundPoolCombatSource poolNew = new SoundPoolCombatSource(poolId);
		listCombatSource.Add(poolNew);
		return poolNew;
	}

	public SoundPoolCombatTarget getSoundPoolCombatTarget(SoundPoolCombatTarget.PoolId poolId)
	{
		foreach (SoundPoolCombatTarget pool in listCombatTarget)
		{
			if (pool.poolId == poolId)
			{
				return pool;
			}
		}
		SoundPoolCombatTarget poolNew = new SoundPoolCombatTarget(poolId);
		listCombatTarget.Add(poolNew);
		return poolNew;
	}

	public void playClip(GameObject obj, AudioClip clip)
	{
		playClip(obj, clip, 0.0f);
	}

	public void playClip(GameObject obj, AudioClip clip, float delay)
	{
		if (clip == null || obj == null)
		{
			return;
		}
		AudioSource source = obj.GetComponent<AudioSource>();
		if (source == null)
		{
			source = getPooledSource(obj.transform.position);
		}
		source.clip = clip;
		if (delay > 0.0f)
		{
			source.PlayDelayed(delay);
		}
		else
		{
			source.Play();
		}
	}

	public void playRandomClip(GameObject obj, AudioClip[] clips, float delay)
	{
		if (clips == null || clips.Length == 0)
		{
			return;
		}
		playClip(obj, clips[Random.Range(0, clips.Length)], delay);
	}

	/// <summary>
	/// Takes the sources in turn, preferring one that is not playing.
	/// </summary>
	protected AudioSource getPooledSource(Vector3 pos)
	{
		if (listSources.Count == 0)
		{
			for (int i = 0; i < pooledSourceCount; i++)
			{
				GameObject obj = new GameObject("SoundPoolSource" + i);
				obj.transform.parent = transform;
				AudioSource source = obj.AddComponent<AudioSource>();
				source.playOnAwake = false;
				source.rolloffMode = AudioRolloffMode.Linear;
				source.maxDistance = maxDistance;
				listSources.Add(source);
			}
		}
		AudioSource chosen = null;
		for (int i = 0; i < listSources.Count && chosen == null; i++)
		{
			AudioSource source = listSources[(nextSource + i) % listSources.Count];
			if (source.isPlaying == false)
			{
				chosen = source;
			}
		}
		if (chosen == null)
		{
			chosen = listSources[nextSource % listSources.Count];
		}
		nextSource = (listSources.IndexOf(chosen) + 1) % listSources.Count;
		chosen.transform.position = pos;
		return chosen;
	}
}
