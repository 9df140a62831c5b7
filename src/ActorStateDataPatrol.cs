using UnityEngine;

/// <summary>
/// A patrol route: the points are walked in order and the route starts over after the last one,
/// waiting waitSeconds at each point.
/// </summary>
[System.Serializable]
public class ActorStateDataPatrol : ActorStateDataSimple
{
	public Transform[] tRoutePoints;
	public float waitSeconds = 2.0f;
}
