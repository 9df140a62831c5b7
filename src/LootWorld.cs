/*
 * Represents a pickable item placed in the world whose looted flag is kept in saved data. Awake
 * validates the item id, registers with GameMgr and builds a condition set; at init level THREE
 * the saved flag or unmet conditions hide the object. Activation takes the item at once or, when
 * stealing, opens a confirm dialog instead. Taking adds an instance to the current actor's
 * inventory, logs an event and hides the object, and saving writes the flag back.
 */
using UnityEngine;

public class LootWorld : GameBehaviourPersistent {

	public bool resetOnSceneChange;
	public static string PROP_IS_LOOTED = "isLooted";
	public string itemId = string.Empty;
	public bool isStealing;

	protected bool isLooted;

	public ConditionDef[] activeConditions;
	protected ConditionalDataDef condDataDef;

	private void Awake()
	{
		if(GameMgr.instance == null)
		return;
		
		// Sleep stops simulating a non-kinematic body until something wakes it, so the item rests
		// where it was placed.
		if(GetComponent<Rigidbody>() != null && !GetComponent<Rigidbody>().isKinematic)
			GetComponent<Rigidbody>().Sleep();
		
		// With an unknown id the object is neither registered nor given an ID, and condDataDef
		// stays unset.
		if(ItemDefMgr.getItemDef(itemId) == null)
		{
			Debug.LogError("Invalid loot world item id: " + itemId);
			return;
		}
		
		ID = generateID();
		
		GameMgr.registerGameBehaviour(this);
		
		gameObject.name = ItemDefMgr.getItemDef(itemId).name;
		
		condDataDef = new ConditionalDataDef();
		for(int i = 0; i < activeConditions.Length; i++)
		{
			if(activeConditions[i] != null)
				condDataDef.addCondition(activeConditions[i]);
		}
	}

	public override void onGameInit(InitLevel level)
	{
		if(level == InitLevel.THREE)
		{
			restoreState();
		}
	}
	
	protected void restoreState()
	{
		DataTable data = getDataTable();
		
		isLooted = data.getBool(PROP_IS_LOOTED);
		
		if(isLooted)
		{
			GameUtil.setActiveState(gameObject, false);
		}
		else if(!condDataDef.isConditionsMet())
		{
			GameUtil.setActiveState(gameObject, false);
		}
	}
	
	public override void onSceneChange()
	{
		if(resetOnSceneChange)
		{
			DataTable data = getDataTable();
			// The table is cleared and marked non-persistent so the looted flag is not kept across
			// the scene change.
			data.persistent = false;
			data.clear();
		}
	}
	
	public override void onGameSave()
	{
		DataTable data = getDataTable();
		data.setBool(PROP_IS_LOOTED, isLooted);
	}
	
	public void onActivate()
	{
		if(isLooted)
			return;
		
		if(!condDataDef.isConditionsMet())
			return;
		
		string confirmMessage = string.Empty;

		bool needsConfirming = false;

		ItemDef itemDef = ItemDefMgr.getItemDef(itemId);

		if(isStealing)
		{
			needsConfirming = true;
			
			confirmMessage = "Steal this item?";
		}
		
		if(needsConfirming)
		{
			GuiConfirmDialog.instance.showConfirmDialog(GuiInventoryLoot.instanceLoot, false, confirmMessage, this, "ConfirmLootWorld", "Cancel", 1f);
		}
		else
		{
			takeItem();
		}
	}

	public void takeItem()
	{
		if(isLooted)
			return;
		
		if(GetComponent<AudioSource>() != null)
		{
			GetComponent<AudioSource>().Play();
		}
		else
		{
			SoundPoolMgr.instance.playClip(gameObject, MyGameMgr.getInstance().clipTake);
		}
		
		ItemInstance item = PlayerInterface.instance.currentActor.inventory.addItemInstance(ItemDefMgr.getItemDef(itemId));
		// The new inventory instance records whether it was taken by stealing.
		item.isStolen = isStealing;
		
		ItemDef itemDef = ItemDefMgr.getItemDef(itemId);
		
		GameEventLog.instance.onGameEvent(itemDef.name, itemDef.getGuiIconTexture());
		
		isLooted = true;
		GameUtil.setActiveState(gameObject, false);
		
		if(isStealing)
		{
			GameActor ga = null;
			
			if(ga != null && !PlayerInterface.instance.currentActor.isEnemy(ga))
			{
				MyGameMgr.getInstance().showMessage("You were caught!");
			}
		}
	}
}
