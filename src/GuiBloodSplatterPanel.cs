/*
 * Hides its container one second after a registered update finds it shown, and never shows it;
 * hidePanel checks again, as the container may already be hidden.
 */
using UnityEngine;

public class GuiBloodSplatterPanel : GameBehaviour
{
	
	protected SimpleGUIContainer myContainer;
	
	private void Awake ()
	{
		GameMgr.registerGameBehaviour (this, 1f);
		myContainer = GetComponent<SimpleGUIContainer> ();
	}
	
	/* (non-Javadoc)
	 * @see GameBehaviour#onUpdate()
	 */
	public override void onUpdate ()
	{
		// Only hide, don't show
		if (!myContainer.isEnabled) {
			return;
		}

		Invoke("hidePanel",1.0f);
	}

	protected void hidePanel ()
	{
		if (myContainer.isEnabled) {
			myContainer.hide (false);
		}
	}
}
