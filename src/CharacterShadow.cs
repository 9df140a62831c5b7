using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Casts the real-time shadows of the player and nearby actors and world objects: its child
/// camera (with a CharacterShadowHelper) follows the target from this object's direction, and
/// while that camera renders, the casters are moved onto the shadow layer it sees, then put back.
/// </summary>
public class CharacterShadow : MonoBehaviour
{
	public bool enablePlayerShadow = true;
	/// <summary>
	/// Distance of the shadow camera from the target, along this object's forward direction.
	/// </summary>
	public float cameraDistance = 10.0f;
	public int shadowLayer = MyGameMgr.LAYER_SIMPLE_SHADOW;

	/// <summary>
	/// Actors near the player that cast a full shadow.
	/// </summary>
	public List<GameActor> listTargets = new List<GameActor>();
	/// <summary>
	/// Actors further away; they cast no real-time shadow.
	/// </summary>
	public List<GameActor> listTargetsFar = new List<GameActor>();
	public List<GameObject> listTargetsWorld = new List<GameObject>();

	protected GameActor target;
	protected Camera shadowCam;
	protected List<GameObject> listSwapped = new List<GameObject>();
	protected List<int> listSwappedLayers = new List<int>();

	void Awake()
	{
		CharacterShadowHelper helper = GetComponentInChildren<CharacterShadowHelper>();
		if (helper != null)
		{
			shadowCam = helper.GetComponent<Camera>();
		}
	}

	public void setTarget(GameActor actor)
	{
		target = actor;
	}

	public void addTargetWorld(GameObject obj)
	{
		if (obj != null && listTargetsWorld.Contains(obj) == false)
		{
			listTargetsWorld.Add(obj);
		}
	}

	void LateUpdate()
	{
		if (shadowCam == null || target == null)
		{
			return;
		}
		Vector3 posTarget = target.myTransform.position;
		shadowCam.transform.position = posTarget - transform.forward * cameraDistance;
		shadowCam.transform.LookAt(posTarget);
	}

	/// <summary>
	/// Before the shadow camera culls: the casters go onto the shadow layer.
	/// </summary>
	public void OnPreCull()
	{
		restoreLayers();
		if (enablePlayerShadow && target != null && target.gameModel != null)
		{
			swapLayers(target.gameModel.gameObject);
		}
		foreach (GameActor actor in listTargets)
		{
			if (actor != null && actor != target && actor.gameModel != null)
			{
				swapLayers(actor.gameModel.gameObject);
			}
		}
		foreach (GameObject obj in listTargetsWorld)
		{
			if (obj != null)
			{
				swapLayers(obj);
			}
		}
	}

	/// <summary>
	/// After the shadow camera has rendered: the casters get their own layers back.
	/// </summary>
	public void OnPostRender()
	{
		restoreLayers();
	}

	protected void swapLayers(GameObject obj)
	{
		listSwapped.Add(obj);
		listSwappedLayers.Add(obj.layer);
		obj.layer = shadowLayer;
		for (int i = 0; i < obj.transform.childCount; i++)
		{
			swapLayers(obj.transform.GetChild(i).gameObject);
		}
	}

	protected void restoreLayers()
	{
		for (int i = 0; i < listSwapped.Count; i++)
		{
			if (listSwapped[i] != null)
			{
				listSwapped[i].layer = listSwappedLayers[i];
			}
		}
		listSwapped.Clear();
		listSwappedLayers.Clear();
	}
}
