/*
 * Registers itself as listener of the SimpleGUIContainer on the same object, and has the game
 * manager apply the options each time that container is about to hide; the other callbacks do
 * nothing.
 */
using UnityEngine;

public class GuiOptionsPanel : SimpleEventHandler, ContainerListener
{
    protected SimpleGUIContainer myContainer;

    //==============================================================================
	void Start()
	{
	    myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
	    if(myContainer != null)
	    {
            myContainer.setContainerListener(this);
        }
	}

    //==============================================================================
    public void preShowContents(SimpleGUIContainer container)
    {
    }

    //==============================================================================
    public void postShowContents(SimpleGUIContainer container)
    {
    }

    //==============================================================================
    public void preHideContents(SimpleGUIContainer container)
    {
        // Options therefore take effect when the panel closes, not as each one is edited.
        MyGameMgr.getInstance().applyOptions();
    }

    //==============================================================================
    public void selectionChanged(SimpleGUIContainer container)
    {
        
    }


}
