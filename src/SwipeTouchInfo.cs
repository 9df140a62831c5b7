/*
 * Holds one touch's swipe state: active flag, start, current and delta positions.
 */
using UnityEngine;

public class SwipeTouchInfo 
{
	public bool isActivated = false;
	public Vector2 posActivateStart = Vector2.zero;
	public Vector2 posCurrent = Vector2.zero;
	public Vector2 posDelta = Vector2.zero;
}
