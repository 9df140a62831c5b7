/// <summary>
/// Called once a frame by InputHandler to check the device's special buttons (Home, Back).
/// </summary>
public delegate void ProcessTouchButtonSpecialHandler();
