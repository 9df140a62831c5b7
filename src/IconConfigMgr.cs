using UnityEngine;

/// <summary>
/// Holder of the game's icon set; MyGameMgr finds it on the "GameIconMgr" object at start.
/// </summary>
public class IconConfigMgr : MonoBehaviour
{
	public Texture2D[] icons;
}
