using UnityEngine;

/// <summary>
/// Streams the child nodes of a world section in and out; NodeRootInfo restores the mesh
/// colliders of a node root for it.
/// </summary>
public class NodeStream : MonoBehaviour
{
}
