/*
 * Produces one EvtAddItem step with a gold amount, an item id and quantity (1 by default), an
 * auto-equip flag and a message flag (true by default), all passed unchanged.
 */
using UnityEngine;

/*
==================
EventAddItem
==================
*/
[AddComponentMenu("CutScenes/EventAddItem")]
public class EventAddItem : CutSceneEventSimple
{
	public int giveGold;
	public string itemId; 
	public int quantity = 1;
	public bool autoEquip; 
	public bool showMessage = true;

//  ==================================================
	public EventAddItem() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		return EvtAddItem.create(this.giveGold, this.itemId, this.quantity, autoEquip, this.showMessage);
	}
};
