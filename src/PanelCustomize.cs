using UnityEngine;

/// <summary>
/// Moves between the customize step and the class and name steps, and swaps the camera framing
/// between the face close-up and the full-body view.
/// </summary>
public class PanelCustomize : SimpleEventHandler, ContainerListener
{
	

	public SimpleText txtDesc;

	
	protected SimpleGUIContainer myContainer;
	
	// Initialization
	void Start ()
	{
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if (myContainer != null) {
			myContainer.setContainerListener (this);
		}
	}
	
	/* (non-Javadoc)
	 * @see ContainerListener#preShowContents(SimpleGUIContainerPerPixelClicks)
	 */
	public void preShowContents (SimpleGUIContainer container)
	{
		refreshDisplay ();
	}
	
	/* (non-Javadoc)
	 * @see ContainerListener#postShowContents(SimpleGUIContainerPerPixelClicks)
	 */
	public void postShowContents (SimpleGUIContainer container)
	{
		
	}
	
	/* (non-Javadoc)
	 * @see ContainerListener#preHideContents(SimpleGUIContainerPerPixelClicks)
	 */
	public void preHideContents (SimpleGUIContainer container)
	{
	}
	
	/* (non-Javadoc)
	 * @see ContainerListener#selectionChanged(SimpleGUIContainerPerPixelClicks)
	 */
	public void selectionChanged (SimpleGUIContainer container)
	{
		
	}
	
	/**
	 * Allows subclasses to do other things when the user selects a
	 * choice from the list.
	 */
	protected virtual void onSelect ()
	{
		
	}
	
	public void refreshDisplay ()
	{

		
	}
	
	public override void onEvent (SimpleGUIElement elem)
	{
		if (elem.elemData1 == "Next") {
			// The camera pulls back to the full view because the name panel follows the face
			// close-up.
			SimpleGUI.instance.showOnlyElementsWithTag ("GuiChooseName");
			// When going from GuiCustomize to GuiChooseName, it makes sense to move the camera backcreate
			GameUtil.createAnimation ("ZoomToFull", 2, CameraMgr.instance.camMain.gameObject, GameObject.Find ("ViewCreateCharacter3"), true);
			GameObject ViewCreateCharacter4 = GameObject.Find ("ViewCreateCharacter4");
			// HACK: Turn off lights for close up face shot
			ViewCreateCharacter4.GetComponentInChildren<Light> ().enabled = false;
		} else if (elem.elemData1 == "Prev") {
			SimpleGUI.instance.showOnlyElementsWithTag ("GuiChooseClass");
			// When going from GuiCustomize to Class, back to race, it makes sense to move the camera backcreate
			GameUtil.createAnimation ("ZoomToFull", 2, CameraMgr.instance.camMain.gameObject, GameObject.Find ("ViewCreateCharacter3"), true);
			GameObject ViewCreateCharacter4 = GameObject.Find ("ViewCreateCharacter4");
			// HACK: Turn off lights for close up face shot
			ViewCreateCharacter4.GetComponentInChildren<Light> ().enabled = false;
		} else {
			
		}
	}
}
