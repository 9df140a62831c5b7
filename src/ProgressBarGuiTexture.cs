using UnityEngine;

/// <summary>
/// A loading bar drawn by a GUITexture whose width follows the progress (0..1) from the width it
/// starts with.
/// </summary>
public class ProgressBarGuiTexture : MonoBehaviour
{
	public float progress = 0.0f;

	protected GUITexture guiTex;
	protected float fullWidth = -1.0f;

	public void setProgress(float value)
	{
		progress = Mathf.Clamp01(value);
		if (guiTex == null)
		{
			guiTex = GetComponent<GUITexture>();
		}
		if (guiTex == null)
		{
			return;
		}
		Rect inset = guiTex.pixelInset;
		if (fullWidth < 0)
		{
			fullWidth = inset.width;
		}
		guiTex.pixelInset = new Rect(inset.x, inset.y, fullWidth * progress, inset.height);
	}
}
