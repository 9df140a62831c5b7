// ConfirmDialog.cs
// Attach to prefab for generic confirm dialog.
// When dragging this prefab into the scene, make sure you put it at the 
// front of the hierarchy, it is a GUI element so it does not need to
// be part of a scene subgroup such as Characters or Effects, it must
// be at the same level as a scene group such as ViewEffects, so that
// the panel is drawn rather than just the text.
// It keeps a constant size for consistency.
// It expects to get text, an event handler (which could simply be 
// a behavior on the same object or a button or text item), and 
// "show" or "hide" to toggle its visibility.

using UnityEngine;
using System.Collections.Generic;

public class GuiConfirmDialog : SimpleEventHandler
{
	// REMEMBER: this is a prefab what wants to live independently.  To make it
	// global and un-destroyable, it must live at the top level of the hierarchy.

	public static string TAG_GUI_CONFIRM = "GuiConfirm";
	/// <summary>
	/// This holds the last dialog to run Awake. Callers use it as the single dialog.
	/// </summary>
	public static GuiConfirmDialog instance;
	public SimpleText txtConfirmMsg;
	public SimplePushButton btnOK;
	public SimplePushButton btnCancel;
	public SimpleGUIElement elemBackground;
	
	protected SimpleEventHandler evtHandler;
	
	protected List<SimpleGUIElement> modalElements = new List<SimpleGUIElement> ();
	// ========================= METHODS ====================
	
	// Initialization
	void Awake ()
	{
		instance = this;
		// Only OK and Cancel are made modal, so they are the only elements that take input while
		// the dialog is open.
		modalElements.Add (btnOK);
		modalElements.Add (btnCancel);
	}
	
	/* The button clicks will be received by this method, not by the original event handler.
	 * This method will turn the dialog back off and then pass on the notification.
	 */
	public override void onEvent (SimpleGUIElement elem)
	{
		// The dialog hides and the modal state is cleared before the caller's handler runs, so a
		// handler may open a new dialog.
		SimpleGUI.instance.hideElementsWithTag (GuiConfirmDialog.TAG_GUI_CONFIRM);
		SimpleGUI.instance.clearModal ();
		evtHandler.onEvent (elem);
	}
	
	// WARNING: If you pass a GameObject as a parameter to this class, then 
	// accidentally try to make it a class member GameObject, you will corrupt
	// the GameObject that was passed in as a parameter.  The workaround is to
	// pass in the gameObject rather than a gameObject GetComponent reference.
	public void showConfirmDialog (SimpleEventHandler evtHandler, bool hideOthers, string msg, string OK_elemData1, string OK_elemData2, string Cancel_elemData1, string Cancel_elemData2, float backgroundAlpha)
	{
		// A dialog opened while another is showing takes over its handler, and the first caller
		// gets no reply.
		SimpleGUI.instance.setModalElements (modalElements);
		this.evtHandler = evtHandler;
		txtConfirmMsg.setText (msg);
		// No game objects may be passed to this method as a parameter.  To play it safe,
		// we won't let object GORM use member variables that are GameObjects.  See
		// description of issue with GameObjects above.
		btnOK.elemData1 = OK_elemData1;
		// backgroundAlpha is taken as a parameter but is not used.
		btnOK.elemData2 = OK_elemData2;
		btnCancel.elemData1 = Cancel_elemData1;
		btnCancel.elemData2 = Cancel_elemData2;
		if (hideOthers) {
			// With hideOthers true, all other tagged GUI is hidden, and nothing here brings it
			// back after the dialog closes.
			SimpleGUI.instance.showOnlyElementsWithTag (GuiConfirmDialog.TAG_GUI_CONFIRM);
		} else {
			SimpleGUI.instance.showElementsWithTag (GuiConfirmDialog.TAG_GUI_CONFIRM);
		}
	}
	
	public void showConfirmDialog (SimpleEventHandler evtHandler, bool hideOthers, string msg, object dataObject, string OK_elemData1, string Cancel_elemData1, float backgroundAlpha)
	{
		SimpleGUI.instance.setModalElements (modalElements);
		this.evtHandler = evtHandler;
		txtConfirmMsg.setText (msg);
		// No game objects may be passed to this method as a parameter.  To play it safe,
		// we won't let object GORM use member variables that are GameObjects.  See
		// description of issue with GameObjects above.
		btnOK.elemData1 = OK_elemData1;
		// The data fields are cleared so that no values are left over from an earlier call to the
		// other overload.
		btnOK.elemData2 = string.Empty;
		// OK and Cancel both carry the same dataObject, so the handler can get it from whichever
		// button was clicked.
		btnOK.setDataObject (dataObject);
		btnCancel.elemData1 = Cancel_elemData1;
		btnCancel.elemData2 = string.Empty;
		btnCancel.setDataObject (dataObject);
		if (hideOthers) {
			SimpleGUI.instance.showOnlyElementsWithTag (GuiConfirmDialog.TAG_GUI_CONFIRM);
		} else {
			SimpleGUI.instance.showElementsWithTag (GuiConfirmDialog.TAG_GUI_CONFIRM);
		}
	}
	
	/// <summary>
	/// Closes the dialog without calling the handler.
	/// </summary>
	public void hide ()
	{
		SimpleGUI.instance.hideElementsWithTag (GuiConfirmDialog.TAG_GUI_CONFIRM);
		SimpleGUI.instance.clearModal ();
	}
	
	public bool isDialogEnabled ()
	{
		// The message text element is used as the sign that the dialog is showing.
		return txtConfirmMsg.isEnabled;
	}
	
}
