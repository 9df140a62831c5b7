/// <summary>
/// Called once a frame by InputHandler to let the GUI poll the controller.
/// </summary>
public delegate void ProcessControllerHandler();
