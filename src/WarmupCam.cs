using System.Collections;
using UnityEngine;

/// <summary>
/// A camera that is off but for single frames: warmUp renders once what it sees (objects placed
/// at the warm-up spot by the object pools) so their shaders and meshes are ready before they are
/// needed in play.
/// </summary>
public class WarmupCam : MonoBehaviour
{
	public static WarmupCam instance;

	/// <summary>
	/// Where the warm-up objects are put (see ObjectPoolMgr); the camera looks at it from in front.
	/// </summary>
	public Vector3 posWarmup = new Vector3(0.0f, 4900.0f, 0.0f);
	public float distance = 5.0f;

	protected Camera cam;

	void Awake()
	{
		instance = this;
		cam = GetComponent<Camera>();
		cam.enabled = false;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void warmUp()
	{
		transform.position = posWarmup - Vector3.forward * distance;
		transform.rotation = Quaternion.identity;
		StartCoroutine(doWarmUp());
	}

	protected IEnumerator doWarmUp()
	{
		cam.enabled = true;
		yield return new WaitForEndOfFrame();
		cam.enabled = false;
	}
}
