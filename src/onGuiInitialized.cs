/// <summary>
/// Called by SimpleGUI once every GUI element found at start has been initialised.
/// </summary>
public delegate void onGuiInitialized();
