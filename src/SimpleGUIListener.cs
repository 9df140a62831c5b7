/// <summary>
/// Told by SimpleGUI whenever the elements with a tag are shown.
/// </summary>
public interface SimpleGUIListener
{
	void onShowTag(string guiTag);
}
