using UnityEngine;

/// <summary>
/// A touch event SimpleGUI keeps for swipe and tap recognition: where, which phase, and when
/// (Time.time at creation).
/// </summary>
public class InputEvent
{
	public Vector2 pos;
	public TouchPhase phase;
	public float time;

	public InputEvent(Vector2 pos, TouchPhase phase)
	{
		this.pos = pos;
		this.phase = phase;
		this.time = Time.time;
	}
}
