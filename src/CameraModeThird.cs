using UnityEngine;

/// <summary>
/// Third person: the camera looks along the look rig (PlayerInterface's cam control transform) at
/// a point above the player, from PlayerInterface.cameraDistance away, pulled in front of any wall
/// in between. A hard landing dips it briefly.
/// </summary>
public class CameraModeThird : CameraMode
{
	public float pivotHeight = 1.6f;
	public float wallMargin = 0.2f;
	public float minDistance = 0.5f;
	public float landDipRecover = 2.0f;

	protected float landDip;
	protected RaycastHit hitInfo;

	public CameraModeThird(CameraMgr mgr) : base(mgr)
	{
	}

	protected virtual float getPivotHeight()
	{
		return pivotHeight;
	}

	public override void update()
	{
		GameActor actor = getActor();
		if (actor == null || mgr.tCamMain == null)
		{
			return;
		}
		Transform tCtrl = PlayerInterface.instance.getCamControlTransform();
		Vector3 pivot = actor.myTransform.position + Vector3.up * (getPivotHeight() + landDip);
		tCtrl.position = pivot;

		float dist = Mathf.Max(PlayerInterface.instance.cameraDistance, minDistance);
		if (Physics.Raycast(pivot, -tCtrl.forward, out hitInfo, dist, MyGameMgr.layerMaskWorld))
		{
			dist = Mathf.Max(hitInfo.distance - wallMargin, minDistance);
		}
		mgr.tCamMain.position = pivot - tCtrl.forward * dist;
		mgr.tCamMain.rotation = tCtrl.rotation;

		landDip = Mathf.MoveTowards(landDip, 0.0f, landDipRecover * Time.deltaTime);
	}

	public override void onReset()
	{
		landDip = 0.0f;
		GameActor actor = getActor();
		if (actor == null)
		{
			return;
		}
		Transform tCtrl = PlayerInterface.instance.getCamControlTransform();
		tCtrl.rotation = Quaternion.Euler(tCtrl.eulerAngles.x, actor.myTransform.eulerAngles.y, 0.0f);
		update();
	}

	/// <summary>
	/// Dips by 5 cm per unit of landing speed, at most half a unit.
	/// </summary>
	public override void onLanded(float speed)
	{
		landDip = -Mathf.Min(speed * 0.05f, 0.5f);
	}
}
