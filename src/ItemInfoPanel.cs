/*
 * Fills and sizes an on-screen info panel for either a gold amount or an inventory item. The
 * primary icon carries the name label, and txt holds the item details. Up to three extra icon rows
 * show the item's talent, rune and enchantment, each placed in the first free slot and positioned
 * under the lowest filled row. After layout the background quad is stretched down to the last row.
 * clear either hides the container or leaves it showing a placeholder prompt.
 */
using UnityEngine;


// an item info panel
public class ItemInfoPanel : SimpleEventHandler, ContainerListener
{
    /// <summary>
    /// Set in Start.
    /// </summary>
    public static ItemInfoPanel instance;
    
    /// <summary>
    /// Taken in Start from this GameObject, with this panel registered as its listener.
    /// </summary>
    protected SimpleGUIContainer myContainer;
    
    public SimpleText txt;

    public SimpleText elemMiscText;
    
    public SimpleGUIElement elemIcon;
    public SimpleGUIElement elemIcon2;
    public SimpleGUIElement elemIcon3;
    public SimpleGUIElement elemIcon4;
    
    public SimpleQuad quadBackground;
    
    
    // Use this for initialization
    void Start ()
    {
        instance = this;
        
        myContainer = GetComponent<SimpleGUIContainer>();
        
        if( myContainer != null )
        {
            myContainer.setContainerListener(this);
        }
        
        // just in case
        if( GetComponent<AudioSource>() == null )
        {
            this.gameObject.AddComponent<AudioSource>();
        }

    }
    
    public override void onEvent(SimpleGUIElement elem)
    {
        if( elem.elemData1 == "OK" )
        {}
    }
    
    /// <summary>
    /// Shows the coin texture with the amount in the primary label and empties the other slots. The
    /// container's size is left as it is.
    /// </summary>
    public void showGoldInfo( Vector2 pos, int amount )
    {
        elemIcon.setLabelText(amount + " gold pieces");
        txt.setText(string.Empty);
        elemMiscText.setText(string.Empty);
        
        elemIcon.GetComponent<Renderer>().material.mainTexture = MyGameMgr.getInstance().iconTexCoins;
        
        // Clearing the primary icon's data keeps a previous item from staying attached.
        elemIcon.elemData1 = null;
        elemIcon.setDataObject(null);

        // clear the rest
        clearIconAndLabel(elemIcon2);
        clearIconAndLabel(elemIcon3);
        clearIconAndLabel(elemIcon4);

        myContainer.show(true);
        myContainer.layout();
    }
    
    //
    // show entry box as buy/sell
    //
    public void showItemInfo ( ItemInstance item, float goldFactor )
    {
        // s0 and s1 wrap the name in a red rich-text color tag only when the current actor cannot
        // equip the item.
        string s0 = string.Empty;
        string s1 = string.Empty;
        
        // doesn't meet requirements, color it red
        if( item.canEquip(PlayerInterface.instance.currentActor) == false )
        {
            s0 = "<color=\"red\">";
            s1 = "</color>";
        }

        if( item.currentQuantity > 1 )
        {
            // A quantity above one is appended, for example "Sword (3)".
            elemIcon.setLabelText( s0 + item.def.name + " (" + item.currentQuantity + ")" + s1);
        }
        else
        {
            elemIcon.setLabelText(s0 + item.def.name + s1);
        }
        
        txt.setText( item.getBasicItemInfo(goldFactor) );
        elemMiscText.setText(string.Empty);
        
        setItemInfo(elemIcon, item);
        
        // clear the rest
        clearIconAndLabel(elemIcon2);
        clearIconAndLabel(elemIcon3);
        clearIconAndLabel(elemIcon4);

        // The rows fill in the order talent, rune, enchantment, each stacking below the previous
        // one.
        if( item.def.talentId != null )
        {
            setIconAndLabel(getNextIconElement(), TalentDefMgr.getTalentDef(item.def.talentId), item.def.talentLevel );
        }
        
        if( item.runeDef != null )
        {
            setIconAndLabel(getNextIconElement(), item.runeDef );
        }
        
        if( item.enchantment != null )
        {
            setIconAndLabel(getNextIconElement(), TalentDefMgr.getTalentDef(item.enchantment.talentId), item.enchantment.talentLevel );
        }
        
        myContainer.show(true);
        myContainer.layout();



        // buy/sell buttons are below while trading
        if( GuiInventoryTrade.instanceTrade.isTrading() )
        {
            // The extra row count is 11 while trading, 12 for linkable items and 7 otherwise;
            // resizeVertical adds 0.25 world units per row, so 12 gives 3.0.
            resizeVertical( getBottomElement().r.bottom, 11 );
        }
        else
        {
            // retrieve if the item has rune slots, and resizes panel accordingly
            if( item.def.isLinkable() )
            {
                resizeVertical( getBottomElement().r.bottom, 12 );
            }
            else
            {
                resizeVertical( getBottomElement().r.bottom, 7 );
            }
        }
        
        
    }
    
    /// <summary>
    /// Keeps the background's top edge and width. The screen distance from the top to screenBottom
    /// is converted to world height, numChildren*0.25 is added, and the container is laid out
    /// again.
    /// </summary>
    public void resizeVertical( float screenBottom, int numChildren )
    {
        Debug.Log("Resized with children: " + numChildren);
        
        // get the top, it shouldn't move
        float top = quadBackground.r.top;

        // size the bottom
        Vector2 sizesNew = quadBackground.screenSizeToWorldSize(new Vector2(1.0f, top - screenBottom ) );
        quadBackground.setSize( new Vector2(quadBackground.size.x, sizesNew.y + numChildren * 0.25f)  );
        myContainer.layout();
    }
    
    protected void setItemInfo( SimpleGUIElement elem, ItemInstance item )
    {
        if( item == null )
        {
            elem.GetComponent<Renderer>().material.mainTexture = ItemDefMgr.getGuiIconTextureBlank();
            elem.elemData1 = null;
            elem.setDataObject(null);
        }
        else
        {
            // elemData1 gets the item definition id and the data object gets the item itself.
            elem.GetComponent<Renderer>().material.mainTexture = item.getGuiIconTexture();
            elem.elemData1 = item.def.id;
            elem.setDataObject(item);
        }
        
        elem.show(true);
    }
    
    protected void clearIconAndLabel( SimpleGUIElement elem )
    {
        // Nulling the data object marks the slot as free for getNextIconElement.
        elem.GetComponent<Renderer>().material.mainTexture = ItemDefMgr.getGuiIconTextureBlank();
        elem.setDataObject(null);
        
        elem.setLabelText(string.Empty);
        elem.hide(true);
    }
    
    protected void setIconAndLabel( SimpleGUIElement elem, ItemDef def )
    {
        elem.show(true);
        // The position is taken before setDataObject, so this element is not yet counted by
        // getBottomElement and lands under the previous row.
        elem.setPositionScreenAbsolute( new Vector2(elemIcon.r.left, getBottomElement().r.bottom) );
        elem.GetComponent<Renderer>().material.mainTexture = def.getGuiIconTexture();
        elem.setDataObject(def);
        elem.setLabelText(def.name);
    }
    
    protected void setIconAndLabel( SimpleGUIElement elem, TalentDef def, int talentLevel )
    {
        elem.show(true);
        // Same placement rule as the ItemDef overload; the label adds the talent level.
        elem.setPositionScreenAbsolute( new Vector2(elemIcon.r.left, getBottomElement().r.bottom) );
        elem.GetComponent<Renderer>().material.mainTexture = def.getGuiIconTexture();
        elem.setDataObject(def);
        elem.setLabelText( def.name + " " + talentLevel );
    }
    
    
    /// <summary>
    /// Returns the first slot with no data object, or null when all three are filled.
    /// </summary>
    protected SimpleGUIElement getNextIconElement()
    {
        if( elemIcon2.getDataObject() == null )
        {
            return elemIcon2;
        }
        else if( elemIcon3.getDataObject() == null )
        {
            return elemIcon3;
        }
        else if( elemIcon4.getDataObject() == null )
        {
            return elemIcon4;
        }
        
        return null;
    }
    
    /// <summary>
    /// Returns the lowest filled slot, falling back to txt when no extra rows are in use.
    /// </summary>
    public SimpleGUIElement getBottomElement()
    {
        if( elemIcon4.getDataObject() != null )
        {
            return elemIcon4;
        }
        else if( elemIcon3.getDataObject() != null )
        {
            return elemIcon3;
        }
        else if( elemIcon2.getDataObject() != null )
        {
            return elemIcon2;
        }
        else 
        {
            return txt;
        }
    }

    /// <summary>
    /// The ContainerListener callbacks take no action here.
    /// </summary>
    public void preShowContents(SimpleGUIContainer container)
    {
    }
    
    public void postShowContents(SimpleGUIContainer container)
    {
    }
    
    public void preHideContents(SimpleGUIContainer container)
    {
    }
    
    public void selectionChanged(SimpleGUIContainer container)
    {
    }
    
    // clear text and hide container
    public void clear()
    {
        clear(false);
    }
    
    /// <summary>
    /// With showEmptyBox, the container stays visible with a blank icon and a prompt. Without it,
    /// only the texts and extra rows are cleared and the container is hidden, leaving the primary
    /// icon's texture and data as they were.
    /// </summary>
    public void clear( bool showEmptyBox )
    {
        if( showEmptyBox )
        {
            elemIcon.GetComponent<Renderer>().material.mainTexture = ItemDefMgr.getGuiIconTextureBlank();
            elemIcon.elemData1 = null;
            elemIcon.setDataObject(null);
            elemIcon.setLabelText(string.Empty);
            
            clearIconAndLabel(elemIcon2);
            clearIconAndLabel(elemIcon3);
            clearIconAndLabel(elemIcon4);

            elemMiscText.setText("Select an item to view details");
            txt.setText(string.Empty);
        }
        else
        {
            txt.setText(string.Empty);
            elemIcon.setLabelText(string.Empty);
            elemMiscText.setText(string.Empty);

            clearIconAndLabel(elemIcon2);
            clearIconAndLabel(elemIcon3);
            clearIconAndLabel(elemIcon4);
            
            myContainer.hide(true);
        }
    }
}
