using UnityEngine;

/// <summary>
/// Owns the main camera and the way it is placed: first person, third person, free (cut scenes)
/// or riding. Also shakes the camera for nearby impacts and eases it between poses.
/// </summary>
public class CameraMgr : MonoBehaviour
{
	public enum Mode
	{
		First,
		Third,
		Free,
		Ride,
	}

	public static CameraMgr instance;

	/// <summary>
	/// The main camera; when unset, the Camera on this object.
	/// </summary>
	public Camera camMain;
	/// <summary>
	/// Impacts further away than this do not shake the camera; closer ones shake in proportion.
	/// </summary>
	public float shakeMaxDistance = 30.0f;

	protected Mode m_cameraModeId = Mode.Third;
	protected CameraMode[] modes;

	protected float shakePower;
	protected float shakeDuration;
	protected float timeShakeEnd;
	protected Vector3 lastShakeOffset;
	protected Vector3 posAfterShake;

	protected bool blending;
	protected float blendDuration;
	protected float timeBlendStart;
	protected Vector3 posBlendStart;
	protected Quaternion rotBlendStart;

	void Awake()
	{
		instance = this;
		modes = new CameraMode[4];
		modes[(int)Mode.First] = new CameraModeFirst(this);
		modes[(int)Mode.Third] = new CameraModeThird(this);
		modes[(int)Mode.Free] = new CameraMode(this);
		modes[(int)Mode.Ride] = new CameraModeRide(this);
		if (camMain == null)
		{
			camMain = GetComponent<Camera>();
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public Transform tCamMain
	{
		get
		{
			return camMain.transform;
		}
	}

	/// <summary>
	/// Switching leaves the old mode (onExit) and enters the new one (onEnter); setting the current
	/// mode again does nothing.
	/// </summary>
	public Mode cameraModeId
	{
		get
		{
			return m_cameraModeId;
		}
		set
		{
			if (value == m_cameraModeId)
			{
				return;
			}
			cameraMode.onExit();
			m_cameraModeId = value;
			cameraMode.onEnter();
		}
	}

	public CameraMode cameraMode
	{
		get
		{
			return modes[(int)m_cameraModeId];
		}
	}

	/// <summary>
	/// Shakes the camera for duration seconds, at power scaled down with the distance from pos
	/// (none beyond shakeMaxDistance). A weaker shake does not cut short a stronger one.
	/// </summary>
	public void shakeCamera(Vector3 pos, float power, float duration)
	{
		float dist = Vector3.Distance(pos, tCamMain.position);
		float scaledPower = power * Mathf.Clamp01(1.0f - dist / shakeMaxDistance);
		if (scaledPower <= 0.0f)
		{
			return;
		}
		if (Time.time < timeShakeEnd && scaledPower < currentShakePower())
		{
			return;
		}
		shakePower = scaledPower;
		shakeDuration = Mathf.Max(duration, 0.01f);
		timeShakeEnd = Time.time + shakeDuration;
	}

	protected float currentShakePower()
	{
		if (Time.time >= timeShakeEnd)
		{
			return 0.0f;
		}
		return shakePower * (timeShakeEnd - Time.time) / shakeDuration;
	}

	/// <summary>
	/// From now, for duration seconds, the camera moves from its present pose to the pose its mode
	/// gives.
	/// </summary>
	public void blendFromCurrent(float duration)
	{
		removeShake();
		blending = true;
		blendDuration = Mathf.Max(duration, 0.01f);
		timeBlendStart = Time.time;
		posBlendStart = tCamMain.position;
		rotBlendStart = tCamMain.rotation;
	}

	protected void removeShake()
	{
		// The offset is taken back only when nothing has moved the camera since it was added.
		if (lastShakeOffset != Vector3.zero && tCamMain.position == posAfterShake)
		{
			tCamMain.position -= lastShakeOffset;
		}
		lastShakeOffset = Vector3.zero;
	}

	void LateUpdate()
	{
		removeShake();

		if (blending)
		{
			float t = (Time.time - timeBlendStart) / blendDuration;
			if (t >= 1.0f)
			{
				blending = false;
			}
			else
			{
				t = Mathf.SmoothStep(0.0f, 1.0f, t);
				tCamMain.position = Vector3.Lerp(posBlendStart, tCamMain.position, t);
				tCamMain.rotation = Quaternion.Slerp(rotBlendStart, tCamMain.rotation, t);
			}
		}

		float power = currentShakePower();
		if (power > 0.0f)
		{
			lastShakeOffset = Random.insideUnitSphere * power;
			tCamMain.position += lastShakeOffset;
			posAfterShake = tCamMain.position;
		}
	}
}
