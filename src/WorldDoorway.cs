using UnityEngine;

/// <summary>
/// Marks a doorway in the world; SwipeLook remembers it while the player looks at it.
/// </summary>
public class WorldDoorway : MonoBehaviour
{
}
