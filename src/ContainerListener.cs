/// <summary>
/// Told by a SimpleGUIContainer before and after it shows its contents, before it hides them, and
/// when its selection changes.
/// </summary>
public interface ContainerListener
{
	void preShowContents(SimpleGUIContainer container);
	void postShowContents(SimpleGUIContainer container);
	void preHideContents(SimpleGUIContainer container);
	void selectionChanged(SimpleGUIContainer container);
}
