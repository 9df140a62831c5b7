using UnityEngine;

/// <summary>
/// Riding: third person from higher up, over the mount. Getting on or off eases the camera from
/// where it was instead of cutting.
/// </summary>
public class CameraModeRide : CameraModeThird
{
	public float rideExtraHeight = 1.0f;
	public float rideBlendTime = 1.0f;

	public CameraModeRide(CameraMgr mgr) : base(mgr)
	{
	}

	protected override float getPivotHeight()
	{
		return pivotHeight + rideExtraHeight;
	}

	/// <summary>
	/// The camera eases over rideBlendTime from its present pose to wherever the next mode puts it.
	/// </summary>
	public void rideViewAnimate()
	{
		mgr.blendFromCurrent(rideBlendTime);
	}
}
