/*
 * Holds a persistent inventory for a container that the player empties through the loot screen.
 * Awake assigns the ID and collects the unlock conditions. onGameInit at level TWO adds an
 * Inventory component and fills it either from the saved data table or by rolling the loot
 * definition, and onGameSave writes that inventory back. Activation checks the conditions, the key
 * lock and a half-second repeat guard, then pauses the game and shows the loot GUI for this
 * inventory.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LootChest : GameBehaviourPersistent
{
    public string lootId = "Empty";
    public ConditionDef[] unlockConditions;
    public bool itemsTakenAreStolen;

    protected ConditionalDataDef condDataDef;
    protected float timeLastActivate;
    protected Inventory inventory;

    void Awake()
    {
        ID = generateID();
        GameMgr.registerGameBehaviour(this);

        condDataDef = new ConditionalDataDef();
        // Null entries in unlockConditions are skipped, so an array holding only empty slots
        // yields no conditions; the array itself must be assigned, since its Length is read.
        for (int ii = 0; ii < unlockConditions.Length; ii++)
        {
            if (unlockConditions[ii] != null)
            {
                condDataDef.addCondition(unlockConditions[ii]);
            }
        }
    }

    override public void onGameInit(InitLevel level)
    {
        if (level == InitLevel.TWO)
        {
            inventory = gameObject.AddComponent<Inventory>();
            // The inventory exists only from this point, so addContents, transferContents,
            // onGameSave and showInventory dereference it only after level TWO init has run.
            updateContents();
        }
    }

    public void addContents(List<ItemInstance> listItems)
    {
        foreach (ItemInstance item in listItems)
        {
            // Each unit of quantity becomes its own instance, so an item with quantity 3 adds
            // three instances, each copying the source enchantments.
            for (int ii = 0; ii < item.currentQuantity; ii++)
            {
                ItemInstance newInstance = inventory.addItemInstance(item.def);
                newInstance.cloneEnchantments(item);
            }
        }
    }

    public void transferContents(Inventory inventoryDest)
    {
        inventoryDest.modifyGold(inventory.getGold());
        inventory.setGold(0);

        List<ItemInstance> allItems = inventory.getAllItems();
        foreach (ItemInstance item in allItems)
        {
            // Items without a GUI prefab are not copied, but the removal below still drops them
            // from this chest.
            if (item.hasGuiPrefab())
            {
                for (int ii = 0; ii < item.currentQuantity; ii++)
                {
                    ItemInstance newInstance = inventoryDest.addItemInstance(item.def);
                    newInstance.cloneEnchantments(item);
                }
            }
            inventory.removeItemInstance(item);
        }
    }

    protected void updateContents()
    {
        // A saved table takes precedence, so the loot definition is rolled only when no saved
        // table exists.
        if (hasDataTable())
        {
            DataTable dataTable = getDataTable();
            inventory.loadData(dataTable);
        }
        else
        {
            LootDef lootDef = LootDefMgr.getLootDef(lootId);
            if (lootDef != null)
            {
                // gold
                inventory.setGold(lootDef.generateGold());

                // items
                List<string> listItems = lootDef.generateLootItemDefs();
                foreach (string id in listItems)
                {
                    ItemDef itemDef = ItemDefMgr.getItemDef(id);
                    inventory.addItemInstance(itemDef);
                }
            }
        }
    }

    override public void onGameSave()
    {
        DataTable dataTable = getDataTable();
        if (dataTable == null)
        {
            LogMgr.log(MyGameMgr.LOG_DATA, "*****Chest has no ID assignged!");
            return;
        }

        inventory.saveData(dataTable);
    }

    public void onActivate()
    {
        if (!this.condDataDef.isConditionsMet())
        {
            MyGameMgr.getInstance().showMessage("This container is sealed.");
            return;
        }

        if (!KeyLock.tryActivate(gameObject))
        {
            return;
        }

        // Repeat activations within 0.5 seconds of the last successful one are ignored; the
        // conditions and key lock are still checked before this.
        if (Time.time - timeLastActivate < 0.5f)
        {
            return;
        }

        MonoBehaviour.print("activate loot container: " + gameObject.name);
        timeLastActivate = Time.time;

        if (GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().Play();
        }

        showInventory();
    }

    protected void showInventory()
    {
        GuiInventoryLoot.instanceLoot.setInventory(inventory);
        GuiInventoryLoot.instanceLoot.configure(gameObject.name, null, itemsTakenAreStolen);

        MyGameMgr.getInstance().pauseGame();
        SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_LOOT);
    }
}
