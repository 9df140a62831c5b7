/// <summary>
/// A call with no arguments, run later by GameMgr (after a delay or at the end of the frame).
/// </summary>
public delegate void CallbackVoid();
