using UnityEngine;

/// <summary>
/// Marks a named region of the world; the local map labels it at its position with the text of
/// the LocationDef locationId.
/// </summary>
public class WorldRegion : MonoBehaviour
{
	public string locationId;
}
