using UnityEngine;

/// <summary>
/// Marks an object as a track node (see GameUtil.createTrackNode); the node's position is its
/// transform.
/// </summary>
public class TrackNode : MonoBehaviour
{
}
