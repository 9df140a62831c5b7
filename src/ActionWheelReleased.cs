/// <summary>
/// Takes over the release of an action wheel button (for example to link an item to the slot).
/// </summary>
public delegate void ActionWheelReleased(SimpleGUIElement elem);
