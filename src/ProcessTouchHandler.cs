using UnityEngine;

/// <summary>
/// One touch event as InputHandler reports it: position, phase and finger, the tap count, the
/// movement since the last frame and the pressure with the device's maximum.
/// </summary>
public delegate void ProcessTouchHandler(Vector2 pos, TouchPhase phase, int fingerId, int tapCount, Vector2 posDelta, float pressure, float maxPressure);
