/// <summary>
/// Told when a controller connects or disconnects, with the level of the controller now in use.
/// </summary>
public delegate void OnControllerChange(InputHandler.InputControllerLevel controllerLevel);
