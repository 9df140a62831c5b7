using UnityEngine;

/// <summary>
/// Keeps a GUITexture covering the whole screen: every interval seconds of real time it sets the
/// pixel inset to the screen size (centred, for a texture placed at the screen centre).
/// </summary>
public class DynamicGuiTexture : MonoBehaviour
{
	public float interval = 0.1f;

	protected GUITexture guiTex;
	protected float timeNextCheck = 0.0f;

	public static DynamicGuiTexture configure(GUITexture tex, float interval)
	{
		DynamicGuiTexture dyn = tex.gameObject.AddComponent<DynamicGuiTexture>();
		dyn.guiTex = tex;
		dyn.interval = interval;
		dyn.fitScreen();
		return dyn;
	}

	public void fitScreen()
	{
		guiTex.pixelInset = new Rect(-Screen.width * 0.5f, -Screen.height * 0.5f, Screen.width, Screen.height);
		timeNextCheck = Time.realtimeSinceStartup + interval;
	}

	void Update()
	{
		if (Time.realtimeSinceStartup >= timeNextCheck)
		{
			fitScreen();
		}
	}
}
