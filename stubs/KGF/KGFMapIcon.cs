// Stand-in for KGFMapIcon of the KGF map system plug-in (Kolmich Game Framework; the plug-in cannot be had here):
// marks an object for the minimap with its category, texture, colour and scale, kept as set; no map is drawn.
using UnityEngine;

public class KGFMapIcon : MonoBehaviour
{
	/// <summary>The icon's settings, as the plug-in keeps them.</summary>
	public class KGFDataMapIcon
	{
		public string itsCategory = "";
		public bool itsRotate;
		public float itsIconScale = 1f;
		public Color itsColor = Color.white;
		public Texture2D itsTextureIcon;
	}

	public KGFDataMapIcon itsDataMapIcon = new KGFDataMapIcon();

	public void SetColor(Color color)
	{
		itsDataMapIcon.itsColor = color;
	}

	public void SetTextureIcon(Texture2D texture)
	{
		itsDataMapIcon.itsTextureIcon = texture;
	}
}
