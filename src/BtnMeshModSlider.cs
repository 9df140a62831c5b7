using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Handler of a face slider: the slider's value (elemFloat, 0..1) drives the strength of one or
/// more mesh modifiers, from minMod to maxMod.
/// </summary>
public class BtnMeshModSlider : SimpleEventHandler
{
	public float minMod = -100.0f;
	public float maxMod = 100.0f;

	protected List<MeshModifier> listMods = new List<MeshModifier>();

	public void addMeshModifier(MeshModifier mod)
	{
		if (mod != null && !listMods.Contains(mod))
		{
			listMods.Add(mod);
		}
	}

	/// <summary>
	/// The slider is set from the first modifier's current strength.
	/// </summary>
	public override void onShowElement(SimpleGUIElement elem)
	{
		if (listMods.Count == 0)
		{
			return;
		}
		((SimpleSlider)elem).updateSlider((listMods[0].currentMod - minMod) / (maxMod - minMod));
	}

	public override void onEvent(SimpleGUIElement elem)
	{
		float value = Mathf.Lerp(minMod, maxMod, elem.elemFloat);
		foreach (MeshModifier mod in listMods)
		{
			mod.currentMod = value;
			mod.recalcMesh();
		}
	}
}
