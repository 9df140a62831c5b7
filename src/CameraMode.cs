using UnityEngine;

/// <summary>
/// One way of placing the main camera, run by CameraMgr for its current Mode. This base is the
/// free mode: it leaves the camera wherever cut scenes and animations put it.
/// </summary>
public class CameraMode
{
	protected CameraMgr mgr;

	public CameraMode(CameraMgr mgr)
	{
		this.mgr = mgr;
	}

	public virtual void onEnter()
	{
	}

	public virtual void onExit()
	{
	}

	/// <summary>
	/// Places the camera for this frame; SwipeLook calls it once the look input is applied.
	/// </summary>
	public virtual void update()
	{
	}

	/// <summary>
	/// The player was moved (loaded, respawned, teleported): the camera takes its place behind the
	/// player again at once.
	/// </summary>
	public virtual void onReset()
	{
	}

	/// <summary>
	/// The player landed from a fall at the given downward speed.
	/// </summary>
	public virtual void onLanded(float speed)
	{
	}

	protected GameActor getActor()
	{
		if (PlayerInterface.instance == null)
		{
			return null;
		}
		return PlayerInterface.instance.currentActor;
	}
}
