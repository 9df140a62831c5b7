using UnityEngine;

/// <summary>
/// The aiming mark at the screen centre; its GUITexture shows one of textures by index.
/// </summary>
public class GuiReticule : MonoBehaviour
{
	public static GuiReticule instance;
	public static int TEX_NORMAL = 0;

	public Texture[] textures;

	void Awake()
	{
		instance = this;
	}

	public void setTexture(int index)
	{
		GetComponent<GUITexture>().texture = textures[index];
	}
}
