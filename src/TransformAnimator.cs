/*
 * Eases a Transform's local position, scale and rotation toward stored targets. Each setXInfo call
 * turns on one channel. update then advances elapsed time, derives t as elapsed over animTime, and
 * interpolates every enabled channel from its current value.
 */
using UnityEngine;

/// <summary>
/// Drives a transform toward target position, scale and rotation, one update() call per frame.
/// </summary>
public class TransformAnimator
{
	public Transform myTransform;
	public enum TransformOp
	{
		None,
		Set,
		Animate,
		PingPong,
		PingPongRepeat,
		Pulse,
		Restore,
	}
	public TransformOp op = TransformOp.None;
	
	public Vector3 basePos;
	public Vector3 baseScale;
	public Quaternion baseRot;
	
	public Vector3 targetPos;
	public Vector3 targetScale;
	public Quaternion targetRot;
	
	public float animTime=0;				// length in seconds to animate (if applicable)
	public float startDelay=0;						// if applicable delay in seconds before starting to anim

	/// <summary>
	/// Each flag stays false until its setXInfo call, so update leaves unset channels untouched.
	/// </summary>
	protected bool animPos=false, animScale=false, animRot=false;
	protected float t;
	protected float currentTime=0;
	protected Vector3 currentTargetPos;
	protected Vector3 currentTargetScale;
	protected Quaternion currentTargetRot;

	public TransformAnimator(Transform myTransform, TransformOp op, float startDelay, float animTime)
	{
		this.myTransform = myTransform;
		this.op = op;
		this.startDelay = startDelay;
		this.animTime = animTime;
	}
	
	public void setPosInfo(Vector3 basePos, Vector3 targetPos)
	{
		this.animPos = true;
		this.basePos = basePos;
		this.targetPos = targetPos;
		this.currentTargetPos = targetPos;
	}
	
	public void setScaleInfo(Vector3 baseScale, Vector3 targetScale)
	{
		this.animScale = true;
		this.baseScale = baseScale;
		this.targetScale = targetScale;
		this.currentTargetScale = targetScale;
	}
	
	public void setRotInfo(Quaternion baseRot, Quaternion targetRot)
	{
		this.animRot = true;
		this.baseRot = baseRot;
		this.targetRot = targetRot;
		this.currentTargetRot = targetRot;
	}

	// Update is called once per frame
	public bool update(float deltaTime)
	{
		bool done = false;
		currentTime += deltaTime;
		// Each call lerps from the current value, not the base, so motion is front-loaded: from 0
		// to 10 with animTime 1 and 0.25 s steps, the value goes 2.5, 6.25, about 9.06, then 10.
		t = currentTime / animTime;
		if(t >= 1)
		{
			t = 1;
			done = true;
		}	
		
		// SCALE
		if(animScale)
			myTransform.localScale = Vector3.Lerp(myTransform.localScale, currentTargetScale, t);
		// POS
		if(animPos)
		{	
			myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, currentTargetPos, t);
		}
		// ROT
		if(animRot)
			myTransform.localRotation = Quaternion.Slerp(myTransform.localRotation, currentTargetRot, t);
		
		// True while still animating; the call that clamps t to 1 lands exactly on the targets and
		// returns false.
		return !done;
	}
}
