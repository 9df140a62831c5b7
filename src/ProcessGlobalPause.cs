/// <summary>
/// Hook for a global pause input; InputHandler starts it as a no-op.
/// </summary>
public delegate void ProcessGlobalPause();
