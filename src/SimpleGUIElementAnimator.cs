using UnityEngine;

/// <summary>
/// positions or colors run parallel to animTimes, one time per target. Each constructor fills only
/// one of positions or colors and leaves the other null.
/// </summary>
public class SimpleGUIElementAnimator
{
	public Vector2[] positions;	// target rel screen positions to animate
	public Color[] colors;		// target colors to animate
	public float[] animTimes;	// seconds to animateToPositionXX for each target pos/color
	public float startDelay;		// initial delay delay in seconds before starting to animate

	/// <summary>
	/// A single target is wrapped in one-element arrays.
	/// </summary>
	public SimpleGUIElementAnimator(float startDelay, Vector2 targetRelPos, float animTime)
	{
		this.startDelay = startDelay;
		this.positions = new Vector2[1];
		this.positions[0] = targetRelPos;
		this.animTimes = new float[1];
		this.animTimes[0] = animTime;
	}
	
	public SimpleGUIElementAnimator(float startDelay, Vector2[] targetRelPos, float[] animTimes)
	{
		this.startDelay = startDelay;
		this.positions = targetRelPos;
		this.animTimes = animTimes;
	}

	public SimpleGUIElementAnimator(float startDelay, Color[] targetColors, float[] animTimes)
	{
		this.startDelay = startDelay;
		this.colors = targetColors;
		this.animTimes = animTimes;
	}
}
