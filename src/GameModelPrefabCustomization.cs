using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A choice among prefab parts (hair, beard, ...) attached to a GameModel mount point, with a
/// colour applied to the part's materials.
/// </summary>
[Serializable]
public class GameModelPrefabCustomization
{
	/// <summary>
	/// Names under GameModel.CUSTOMIZE_MODEL_BASE, one per option.
	/// </summary>
	public string[] prefabNames = new string[0];
	public GameModel.MountPointID mountPoint = GameModel.MountPointID.Head;
	/// <summary>
	/// Whether option -1 (no part) may be chosen when randomizing.
	/// </summary>
	public bool allowNone;
	/// <summary>
	/// Index into prefabNames; -1 means no part.
	/// </summary>
	public int currentOption = -1;
	public Color color = Color.white;
	public Color[] possibleColors = new Color[0];
	/// <summary>
	/// When above -1, a randomized model copies the colour of this earlier prefab entry instead.
	/// </summary>
	public int randomMatchColorIndex = -1;

	protected List<GameObject> listCurrent = new List<GameObject>();
	protected bool hidden;

	/// <summary>
	/// Destroys the attached parts of the current option.
	/// </summary>
	public void clear()
	{
		foreach (GameObject obj in listCurrent)
		{
			if (obj != null)
			{
				UnityEngine.Object.Destroy(obj);
			}
		}
		listCurrent.Clear();
	}

	/// <summary>
	/// Records an attached part of the current option and gives it the current colour and
	/// visibility.
	/// </summary>
	public void addCurrent(GameObject obj)
	{
		listCurrent.Add(obj);
		applyColor(obj);
		applyHidden(obj);
	}

	public void setColor(Color c)
	{
		color = c;
		foreach (GameObject obj in listCurrent)
		{
			applyColor(obj);
		}
	}

	public void setHidden(bool b)
	{
		hidden = b;
		foreach (GameObject obj in listCurrent)
		{
			applyHidden(obj);
		}
	}

	protected void applyColor(GameObject obj)
	{
		if (obj == null)
		{
			return;
		}
		foreach (Renderer r in obj.GetComponentsInChildren<Renderer>())
		{
			foreach (Material m in r.materials)
			{
				m.color = color;
			}
		}
	}

	protected void applyHidden(GameObject obj)
	{
		if (obj == null)
		{
			return;
		}
		foreach (Renderer r in obj.GetComponentsInChildren<Renderer>())
		{
			r.enabled = !hidden;
		}
	}
}
