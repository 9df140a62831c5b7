/// <summary>
/// Called by InputHandler before each touch event is handed on.
/// </summary>
public delegate void ResetEventBoundsCountHandler();
