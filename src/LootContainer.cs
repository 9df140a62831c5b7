/*
 * Gives the player an inventory's gold and items through a timed loot action, then returns its
 * object to the pool once it is emptied. The inventory comes either from setInventory or from
 * generateContents. onGameInit calls generateContents at level TWO when autoCreate is set, and it
 * rolls the loot definition after filtering out weapons and armour the player already owns.
 * onActivate starts the doLoot coroutine, and onUpdate, onGameUnpause and onSceneChange hand the
 * object back to ObjectPoolMgr.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LootContainer : GameBehaviour
{
    public bool autoCreate;
    public bool removeIfEmpty = true;
    public string lootId;

    protected Inventory inventory;
    protected float timeLastActivate;

    void Awake()
    {
        GameMgr.registerGameBehaviour(this, 2.0f);
    }

    override public void onGameInit(InitLevel level)
    {
        if (level == InitLevel.TWO && autoCreate)
        {
            generateContents();
        }
    }

    public void setInventory(Inventory inv)
    {
        inventory = inv;
    }

    public void generateContents()
    {
        // An existing Inventory component is reused and cleared, so calling this again replaces
        // earlier contents with a new roll.
        inventory = gameObject.GetComponent<Inventory>();
        if (inventory == null)
            inventory = gameObject.AddComponent<Inventory>();

        inventory.clear();

        if( lootId != null)
        {
            LootDef lootDef = LootDefMgr.getLootDef(lootId);
            if (lootDef != null)
            {
                // gold
                inventory.setGold(lootDef.generateGold());

                // items
                List<string> listItems = lootDef.generateLootItemDefs();
                filterLoot(listItems);
                foreach (string id in listItems)
                {
                    ItemDef itemDef = ItemDefMgr.getItemDef(id);
                    inventory.addItemInstance(itemDef);
                }
            }
        }
    }

    protected void filterLoot(List<string> listItems)
    {
        Debug.Log("Filter loot");
        // filter duplicate weapons/armor
        List<string> removeList = new List<string>();
        // Example: if the roll lists a weapon id the player already carries plus a potion, only
        // the weapon id is removed. List.Remove drops one match per call, but an id rolled twice
        // is also added to removeList twice, so both copies go.
        foreach (string id in listItems)
        {
            ItemDef item = ItemDefMgr.getItemDef(id);
            // Only weapons and armour are filtered; other items may repeat.
            if (item.isWeapon() || item.isArmor())
            {
                if (PlayerInterface.instance.currentActor.inventory.findItembyId(id) != null)
                {
                    Debug.Log("Filtered item: " + item.name);
                    removeList.Add(id);
                }
            }
        }
        foreach (string id in removeList)
        {
            listItems.Remove(id);
        }
    }

    public void onActivate()
    {
        // The && chain short-circuits, so the loot animation is requested only once the container
        // has loot and a second has passed since the last start.
        if (!inventory.isLootEmpty() &&
            Time.time > timeLastActivate + 1f &&
            PlayerInterface.instance.currentActor.gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.Loot))
        {
            timeLastActivate = Time.time;
            PlayerInterface.instance.currentActor.facePos(transform.position);

            StartCoroutine(doLoot(PlayerInterface.instance.currentActor));
        }
    }

    protected IEnumerator doLoot(GameActor actor)
    {
        Vector3 lootStartPos = actor.myTransform.position;

        // The delay is fixed at one second here, so the progress bar goes from 0 to 100 over
        // roughly a second.
        float lootDelay = 1f;

        if (lootDelay > 0)
        {
            float timeElapsed = 0;
            bool done = false;
            while (!done)
            {
                float t = (timeElapsed / lootDelay);
                if (t >= 1f)
                {
                    t = 1f;
                    done = true;
                }
                timeElapsed += Time.deltaTime;

                MyGameMgr.getInstance().guiProgressBar.showProgress((int)(t * 100));

                yield return null;
            }

        }
        MyGameMgr.getInstance().guiProgressBar.hideProgress();

        bool lootFailed = false;
        // Moving more than one unit or dying during the delay leaves the gold and items in the
        // container.
        if (Vector3.Distance(actor.myTransform.position, lootStartPos) > 1.0f)
        {
            lootFailed = true;
        }
        else if (actor.isDead)
        {
            lootFailed = true;
        }

        float totalLootTime = 0;
        if (!lootFailed)
        {
            // perform the loot aquisition

            // gold
            int gold = inventory.getGold();
            actor.inventory.modifyGold(inventory.getGold());
            inventory.setGold(0);

            // items
            List<ItemInstance> listItems = inventory.getAllItems();
            List<string> itemIds = new List<string>();

            foreach (ItemInstance instance in listItems)
            {
                ItemDef def = ItemDefMgr.getItemDef(instance.def.id);
                // Items whose definition lacks a valid icon name are not given to the actor, yet
                // inventory.clear below removes them along with the rest.
                if (Util.isValid(def.iconName))
                {
                    ItemInstance item = actor.inventory.addItemInstance(def);
                    itemIds.Add(def.id);
                }
            }
            filterLoot(itemIds);
            listItems.Clear();
            inventory.clear();

            if (gold > 0)
            {
                GameEventLog.instance.onGameEvent(gold + " gold", MyGameMgr.getInstance().iconTexCoins);
                SoundPoolMgr.instance.playClip(gameObject, MyGameMgr.getInstance().clipCoins);

                // As in the item announcements below, the 0.3-second pauses stop once the total
                // reaches 2.0, that is after seven.
                if (totalLootTime < 2.0f)
                {
                    yield return new WaitForSeconds(0.3f);
                    totalLootTime += 0.3f;
                }
            }

            foreach (string id in itemIds)
            {
                ItemDef itemDef = ItemDefMgr.getItemDef(id);
                if (Util.isValid(itemDef.iconName))
                {
                    GameEventLog.instance.onGameEvent(itemDef.name, itemDef.getGuiIconTexture());
                    SoundPoolMgr.instance.playClip(gameObject, MyGameMgr.getInstance().clipTake);

                    if (totalLootTime < 2.0f)
                    {
                        yield return new WaitForSeconds(0.3f);
                        totalLootTime += 0.3f;
                    }
                }
            }
        }
        else
        {
            Debug.Log("Loot Failed");
        }
    }

    public override void onGameUnpause()
    {
        // Repeating the emptiness check here lets an emptied container be pooled as soon as the
        // game resumes.
        onUpdate();
    }


    override public void onUpdate()
    {
        // if we're empty, disable ourselves
        if (removeIfEmpty)
        {
            // With removeIfEmpty set, an empty inventory sends the object back to the pool; a
            // container with no inventory yet is kept.
            if (inventory != null && inventory.isLootEmpty())
            {
                ObjectPoolMgr.instance.returnObject(gameObject);
            }
        }
    }

    override public void onSceneChange()
    {
        ObjectPoolMgr.instance.returnObject(gameObject);
    }
}
