/// <summary>
/// Helpers for GameVar settings, which keep a bool as the int 0 or 1.
/// </summary>
public class GameVarMgr
{
	public static int boolToInt(bool b)
	{
		return GameUtil.convertBoolToInt(b);
	}

	/// <summary>
	/// Any nonzero value is true.
	/// </summary>
	public static bool intToBool(int n)
	{
		return GameUtil.convertIntToBool(n);
	}
}
