/*
 * Plays one background clip at a time and cross-fades between clips on the AudioSource attached to
 * the same object. MusicConfig sets its clip as the default on Start. Combat music remembers the
 * clip it replaced so stopCombatMusic can return to it.
 */
using UnityEngine;
using System.Collections;

public class MusicConfig : MonoBehaviour
{
	public AudioClip musicClip;

	void Start()
	{
		if (MusicMgr.instance != null)
		{
			MusicMgr.instance.setCurrentMusic(musicClip, true);
		}
	}
}

public class MusicMgr : MonoBehaviour
{
	public static MusicMgr instance;
	public AudioClip clipCombatMusic;

	protected AudioClip clipDefault;
	protected AudioClip clipCurrent;
	protected Coroutine fadeRoutine;
	protected AudioClip clipFading;
	protected float fadeTargetVolume;

	private AudioClip targetClip()
	{
		// While a fade is running, this reports the clip being faded to rather than the one still
		// audible.
		return fadeRoutine != null ? clipFading : GetComponent<AudioSource>().clip;
	}

	void Awake()
	{
		instance = this;
	}

	public void playDefault()
	{
		if (clipDefault != null)
			setCurrentMusic(clipDefault, false);
	}

	public void playCombatMusic()
	{
		// The previous clip is saved only when combat music is not already the target, so a
		// repeated call does not store combat music as the clip to return to.
		if (targetClip() != clipCombatMusic)
		{
			clipCurrent = targetClip();
		}
		setCurrentMusic(clipCombatMusic, false);
	}

	public void stopCombatMusic()
	{
		if (targetClip() == clipCombatMusic)
		{
			if (clipCurrent != null)
			{
				setCurrentMusic(clipCurrent, false);
			}
		}
	}

	public void setCurrentMusic(AudioClip clip, bool setDefault)
	{
		if (setDefault)
			clipDefault = clip;

		if (targetClip() == clip)
			return;

		// An interrupted fade keeps fadeTargetVolume from before the first fade. For example, from
		// volume 0.8 cut at 0.4, the new fade goes out from 0.4 and back up to 0.8.
		if (fadeRoutine != null)
			StopCoroutine(fadeRoutine);
		else
			fadeTargetVolume = GetComponent<AudioSource>().volume;
		clipFading = clip;
		fadeRoutine = StartCoroutine(doPlayClip(clip));
	}

	/// <summary>
	/// Fades the volume to zero over one second, swaps in and plays the clip, and then fades up to
	/// the target volume over another second.
	/// </summary>
	IEnumerator doPlayClip(AudioClip clip)
	{
		float startVolume = GetComponent<AudioSource>().volume;
		float targetVolume = fadeTargetVolume;

		bool done = false;
		float timeElapsed = 0.0f;
		float fadeTime = 1.0f;

		while (!done)
		{
			timeElapsed += Time.deltaTime;
			float t = timeElapsed / fadeTime;
			if (t > 1)
			{
				t = 1;
				done = true;
			}
			GetComponent<AudioSource>().volume = Mathf.Lerp(startVolume, 0.0f, t);
			yield return null;
		}

		GetComponent<AudioSource>().clip = clip;
		GetComponent<AudioSource>().Play();

		timeElapsed = 0.0f;
		done = false;
		while (!done)
		{
			timeElapsed += Time.deltaTime;
			float t = timeElapsed / fadeTime;
			if (t > 1)
			{
				t = 1;
				done = true;
			}
			GetComponent<AudioSource>().volume = Mathf.Lerp(0.0f, targetVolume, t);
			yield return null;
		}
		fadeRoutine = null;
	}
}
