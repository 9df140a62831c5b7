/// <summary>
/// Called once a frame by InputHandler in mouse-and-keyboard mode; the handler polls Input itself.
/// </summary>
public delegate void ProcessMouseAndKeyHandler();
