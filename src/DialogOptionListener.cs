/// <summary>
/// Receives what happens on the dialog option panel: a button event (return true when the dialog
/// is done) and the option the player chose.
/// </summary>
public interface DialogOptionListener
{
	bool onGUIEvent(SimpleGUIElement elem);
	void onSelectDialogOption(DialogOption option);
}
