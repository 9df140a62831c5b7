using System;
using UnityEngine;

/// <summary>
/// A colour choice for one material of a GameModel's body renderer.
/// </summary>
[Serializable]
public class GameModelMaterialCustomization
{
	/// <summary>
	/// Index into the skinned mesh renderer's materials.
	/// </summary>
	public int matIndex;
	/// <summary>
	/// Colours a randomized model picks from.
	/// </summary>
	public Color[] possibleColors = new Color[0];
	/// <summary>
	/// When above -1, a randomized model copies the colour of this earlier material entry instead.
	/// </summary>
	public int randomMatchColorIndex = -1;
}
