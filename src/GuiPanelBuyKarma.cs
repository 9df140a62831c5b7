/*
 * Shows the current Karma balance once the container has been shown, and turns BuyKarma button
 * events into purchases. In the editor a coroutine simulates the purchase by adding Karma directly
 * and switching back to the special trade panel. On devices the button's elemInt is handed to
 * IAPMgr.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiPanelBuyKarma : SimpleEventHandler, ContainerListener
{
    public SimpleGUIElement elemKarma;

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
        // Read from the shared PlayerPrefs value each time the panel is shown, so the label
        // includes Karma added elsewhere.
        elemKarma.getTextElement().setText("Karma: " + GuiInventoryTradeSpecial.getKarma() );
    }

    //==============================================================================
    public void preHideContents(SimpleGUIContainer container)
    {
    }

    //==============================================================================
    public void selectionChanged(SimpleGUIContainer container)
    {
    }
    
    //==============================================================================
    public override void onEvent(SimpleGUIElement elem)
    {
        if(elem.elemData1 == "BuyKarma")
        {
            MyGameMgr.getInstance().showMessage("Initiating Purchase");
            if(Application.isEditor)
            {
                // The editor path takes the Karma amount from the button's elemFloat, truncated to
                // an int, while the device path passes elemInt to IAPMgr.
                StartCoroutine(simulatePurchase((int)elem.elemFloat));
            }
            else
            {
                IAPMgr.instance.initiatePurchase(elem.elemInt);
            }
        }
    }
    
    //==============================================================================
    protected IEnumerator simulatePurchase(int karmaPurchased)
    {
        Debug.Log("Simulating purchase of " + karmaPurchased + " karma");
        //set show after we set the karma
        GuiInventoryTradeSpecial.modifyKarma(karmaPurchased);
            
        
        Debug.Log("Showing gui");
        SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", "GuiTradeSpecial");

        // The purchase message appears one frame after the panels are switched.
        yield return null;
        MyGameMgr.getInstance().showMessage("You purchased " + karmaPurchased + " Karma");
    }
}
