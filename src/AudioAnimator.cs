using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a part of the model (the jaw) in time with a spoken dialog clip. The mouth openings come
/// from a text resource beside the voice clip, named after it with ANIM_SUFFIX: numbers from 0
/// (closed) to 1 (open), samplesPerSecond of them per second of speech.
/// </summary>
public class AudioAnimator : MonoBehaviour
{
	public static string ANIM_SUFFIX = "_anim";

	public Transform tAnimated;
	public Vector3 anglesOpen = new Vector3(15.0f, 0.0f, 0.0f);
	public float samplesPerSecond = 30.0f;

	protected List<float> listSamples = new List<float>();
	protected Quaternion rotClosed;
	protected bool isAnimating;
	protected float timeStart;

	void Awake()
	{
		if (tAnimated == null)
		{
			tAnimated = transform;
		}
		rotClosed = tAnimated.localRotation;
	}

	/// <summary>
	/// Reads the mouth data for the clip; false when there is none.
	/// </summary>
	public bool loadAnimationData(string clipName)
	{
		listSamples.Clear();
		TextAsset data = Resources.Load(DialogDef.RESOURCE_BASE + clipName + ANIM_SUFFIX) as TextAsset;
		if (data == null)
		{
			return false;
		}
		char[] separators = new char[] { ' ', ',', '\t', '\r', '\n' };
		foreach (string s in data.text.Split(separators, System.StringSplitOptions.RemoveEmptyEntries))
		{
			float f;
			if (float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f))
			{
				listSamples.Add(Mathf.Clamp01(f));
			}
		}
		return listSamples.Count > 0;
	}

	public void startDialogAnimation()
	{
		isAnimating = true;
		timeStart = Time.time;
	}

	public void stopDialogAnimation()
	{
		isAnimating = false;
		tAnimated.localRotation = rotClosed;
	}

	void LateUpdate()
	{
		if (!isAnimating)
		{
			return;
		}
		int index = (int)((Time.time - timeStart) * samplesPerSecond);
		if (index >= listSamples.Count)
		{
			stopDialogAnimation();
			return;
		}
		tAnimated.localRotation = rotClosed * Quaternion.Euler(anglesOpen * listSamples[index]);
	}
}
