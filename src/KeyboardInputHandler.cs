/// <summary>
/// Receives the text typed on the on-screen keyboard once the user is done.
/// </summary>
public delegate void KeyboardInputHandler(string text);
