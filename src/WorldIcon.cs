using UnityEngine;

/// <summary>
/// The marker shown over the object the player looks at: an icon (renderer on this object) and a
/// caption (TextMesh below it), both tinted.
/// </summary>
public class WorldIcon : MonoBehaviour
{
	public Texture texDefault;
	public Texture texAlternate;
	public Color colorDefault = Color.white;

	public void setInfo(Texture tex, Color color, string caption)
	{
		Renderer rend = GetComponent<Renderer>();
		rend.material.mainTexture = tex;
		rend.material.color = color;
		TextMesh tm = GetComponentInChildren<TextMesh>();
		tm.text = caption;
		tm.color = color;
	}
}
