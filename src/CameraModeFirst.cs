using UnityEngine;

/// <summary>
/// First person: the camera sits at the model's FirstPerson mount (else its Head mount, else eye
/// height) and looks the way the model faces; SwipeLook turns the actor and pitches the model.
/// </summary>
public class CameraModeFirst : CameraMode
{
	public float eyeHeight = 1.7f;

	public CameraModeFirst(CameraMgr mgr) : base(mgr)
	{
	}

	public override void update()
	{
		GameActor actor = getActor();
		if (actor == null || mgr.tCamMain == null)
		{
			return;
		}
		Transform tEye = null;
		if (actor.gameModel != null)
		{
			tEye = actor.gameModel.getMountPoint(GameModel.MountPointID.FirstPerson);
			if (tEye == null)
			{
				tEye = actor.gameModel.getMountPoint(GameModel.MountPointID.Head);
			}
		}
		if (tEye != null)
		{
			mgr.tCamMain.position = tEye.position;
			mgr.tCamMain.rotation = actor.gameModel.transform.rotation;
		}
		else
		{
			mgr.tCamMain.position = actor.myTransform.position + Vector3.up * eyeHeight;
			mgr.tCamMain.rotation = actor.myTransform.rotation;
		}
	}

	public override void onReset()
	{
		update();
	}

	/// <summary>
	/// Leaving first person levels the model again, which SwipeLook pitched to look up and down.
	/// </summary>
	public override void onExit()
	{
		GameActor actor = getActor();
		if (actor != null && actor.gameModel != null)
		{
			actor.gameModel.transform.localRotation = Quaternion.identity;
		}
	}
}
