/*
 * Runs a chest that, when activated, opens, shows a progress bar for lootDelay seconds and then
 * rolls its loot definition straight into the acting actor's inventory, announcing each gain. Only
 * the open flag is saved, and onGameInit restores it. onGameTick can close the chest again every
 * resetTickInterval ticks plus a random offset, after which it can be looted afresh. Crime chests
 * cost faction standing when a witness faction is found. open and close switch the layer,
 * animation and highlight so the chest's state is visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LootChestAuto : GameBehaviourPersistent
{
    public static string PROP_IS_OPEN = "isOpen";

    public static string ANIMATOR_STATE_OPEN = "Open";
    public static string ANIMATOR_STATE_CLOSED = "Closed";

    public ZoneData.ZoneTag zoneData;
    public string lootId = "Empty";
    public float lootDelay = 1f;
    public string autoName = "Chest";
    public bool isOpen;
    public GameObject objHilight;
    public GameObject objMove;
    public Transform tMoveDest;
    public int resetTickInterval;
    public bool forceWarmup;
    public bool forceAutoEquip;
    public bool isCrime;
    public ConditionDef[] unlockConditions;

    protected ConditionalDataDef condDataDef;
    protected Animator animator;
    protected int randomResetOffset;

    void Awake()
    {
        animator = GetComponent<Animator>();

        // Without a game manager the chest is not named, registered or given conditions, so the
        // rest of the lifecycle assumes GameMgr.instance exists.
        if (GameMgr.instance == null) { return; }

        if (Util.isValid(autoName))
        {
            gameObject.name = autoName;
        }
        ZoneData.configZoneData(this);

        ID = generateID();
        GameMgr.registerGameBehaviour(this);

        condDataDef = new ConditionalDataDef();
        for (int ii = 0; ii < unlockConditions.Length; ii++)
        {
            if (unlockConditions[ii] != null)
            {
                condDataDef.addCondition(unlockConditions[ii]);
            }
        }

        // Integer Range excludes the upper bound, so the offset is 1 to 9; it can stagger resets
        // of chests that share the same interval.
        randomResetOffset = UnityEngine.Random.Range(1, 10);
    }

    override public void onGameInit(InitLevel level)
    {
        if (level == InitLevel.TWO)
        {
            DataTable dataTable = getDataTable();
            bool isOpenSave = dataTable.getBool(PROP_IS_OPEN);
            // open(false) restores the open look without sound, actor animation or loot.
            if (isOpenSave)
            {
                open(false);
            }
            else
            {
                close();
            }
        }

        // This check sits outside the level test, so it runs on every onGameInit call while the
        // chest is closed. It loads each possible item's icon and takes each equipment prefab from
        // the pool and returns it, so they are prepared before the first real loot.
        if (forceWarmup && !isOpen)
        {
            LootDef lootDef = LootDefMgr.getLootDef(lootId);
            foreach (LootItemDef itemLootDef in lootDef.listLootItems)
            {
                foreach (string id in itemLootDef.itemDefIds)
                {
                    ItemDef itemDef = ItemDefMgr.getItemDef(id);
                    itemDef.getGuiIconTexture();
                    if (itemDef.slot != Inventory.EquipSlot.NONE && itemDef.hasPrefabs())
                    {
                        foreach (PrefabDef prefabDef in itemDef.prefabDefs)
                        {
                            GameObject obj = ObjectPoolMgr.instance.retrieveAutoObject(ItemDefMgr.RESOURCE_BASE_EQUIP + prefabDef.prefabName);
                            ObjectPoolMgr.instance.returnObject(obj);
                        }
                    }
                }
            }
        }
    }

    override public void onGameTick()
    {
        // Example: with resetTickInterval 100 and offset 3, an open chest closes whenever gameTick
        // is a multiple of 103; an interval of 0 or less never resets.
        if (resetTickInterval > 0 && MyGameMgr.gameTick % (resetTickInterval + randomResetOffset) == 0 && isOpen)
        {
            close();
        }
        // The highlight is hidden only while the chest is open; close turns it back on.
        if (objHilight != null && objHilight.activeInHierarchy && isOpen)
        {
            GameUtil.setActiveState(objHilight, false);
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

        dataTable.setBool(PROP_IS_OPEN, isOpen);
    }

    protected void open(bool wasActivated)
    {
        isOpen = true;

        // Leaving the activatable layer is paired with close restoring it, so the layer tracks
        // isOpen.
        gameObject.layer = MyGameMgr.LAYER_DEFAULT;

        if (animator != null)
        {
            animator.CrossFade(ANIMATOR_STATE_OPEN, 0.3f);
        }

        if (Util.isValid(lootId))
        {
            // The loot achievement is ensured on every open, including a restore from a save.
            PlayerDataMgr.instance.achievementMgr.ensureAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.LOOT, lootId));
        }

        if (wasActivated)
        {
            if (GetComponent<AudioSource>() != null)
            {
                GetComponent<AudioSource>().Play();
            }

            PlayerInterface.instance.currentActor.gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.Loot);
            PlayerInterface.instance.currentActor.facePos(transform.position);

            StartCoroutine(doLoot(PlayerInterface.instance.currentActor));
        }
        else if (objMove != null)
        {
            // Without an activation, objMove jumps straight to its destination instead of being
            // lerped by doLoot.
            objMove.transform.position = tMoveDest.position;
        }
    }

    protected void close()
    {
        isOpen = false;

        gameObject.layer = MyGameMgr.LAYER_ACTIVATABLE;
        if (animator != null)
        {
            animator.CrossFade(ANIMATOR_STATE_CLOSED, 0.0f);
        }

        if (objHilight != null && !objHilight.activeInHierarchy)
        {
            GameUtil.setActiveState(objHilight, true);
        }
    }

    public Color getColorCode()
    {
        if (isCrime)
        {
            // Red is returned only for crime chests while some faction is found as a witness;
            // otherwise the world icon's default colour is used.
            if (FactionMgr.instance.findCrimeWitnessFaction() != FactionMgr.FactionId.NONE)
                return Color.red;
        }
        return MyGameMgr.getInstance().worldIcon.colorDefault;
    }

    public void onActivate()
    {
        if (PlayerInterface.instance.currentActor.isDead ||
            PlayerInterface.instance.currentActor.isRiding)
        {
            return;
        }

        if (!this.condDataDef.isConditionsMet())
        {
            MyGameMgr.getInstance().showMessage("The chest is sealed.");
            return;
        }

        if (!KeyLock.tryActivate(gameObject))
        {
            return;
        }

        // The penalty runs before the isOpen test, so it applies on each activation that passes
        // the conditions and the key lock.
        if (isCrime)
        {
            FactionMgr.FactionId victimFaction = FactionMgr.instance.findCrimeWitnessFaction();
            if (victimFaction != FactionMgr.FactionId.NONE)
            {
                // Each caught theft lowers the player's rating with the witnessing faction by 50.
                FactionMgr.instance.modifyFactionRating(FactionMgr.FactionId.PLAYER, victimFaction, -50);
                MyGameMgr.getInstance().showMessage("You were caught stealing!");
            }
        }

        MonoBehaviour.print("activate loot chest auto: " + gameObject.name);
        if (!isOpen)
        {
            isOpen = true;
            open(true);
        }
    }

    protected IEnumerator doLoot(GameActor actor)
    {
        Vector3 lootStartPos = actor.myTransform.position;

        if (lootDelay > 0)
        {
            float timeElapsed = 0;
            bool done = false;
            Vector3 startPos = Vector3.zero;
            if (objMove != null)
            {
                startPos = objMove.transform.position;
            }

            while (!done)
            {
                // t is taken before timeElapsed grows, so the first frame shows 0 percent and the
                // loop ends on the frame where t reaches 1, showing 100; with lootDelay 1 at 60
                // frames per second that is about 61 frames.
                float t = (timeElapsed / lootDelay);
                if (t >= 1f)
                {
                    t = 1f;
                    done = true;
                }
                timeElapsed += Time.deltaTime;

                MyGameMgr.getInstance().guiProgressBar.showProgress((int)(t * 100));

                if (objMove != null)
                {
                    objMove.transform.position = Vector3.Lerp(startPos, tMoveDest.position, t);
                }

                yield return null;
            }
        }
        MyGameMgr.getInstance().guiProgressBar.hideProgress();

        if (objMove != null)
        {
            objMove.transform.position = tMoveDest.position;
        }

        bool lootFailed = false;
        // Moving more than one unit from where looting began, or dying, cancels the loot so
        // nothing is rolled; the chest stays open either way.
        if (Vector3.Distance(actor.myTransform.position, lootStartPos) > 1.0f)
        {
            lootFailed = true;
        }
        else if (actor.isDead)
        {
            lootFailed = true;
        }

        float totalLootTime = 0;
        bool hasContents = false;
        if (!lootFailed)
        {
            // perform the loot aquisition
            LootDef lootDef = LootDefMgr.getLootDef(lootId);
            if (lootDef != null)
            {
                int gold = lootDef.generateGold();
                if (gold > 0)
                {
                    actor.inventory.modifyGold(gold);
                    hasContents = true;
                }

                List<string> itemList = lootDef.generateLootItemDefs();
                if (itemList.Count > 0)
                {
                    hasContents = true;
                }

                foreach (string itemId in itemList)
                {
                    ItemDef item = ItemDefMgr.getItemDef(itemId);
                    ItemInstance insance = actor.inventory.addItemInstance(item);

                    // Auto-equip applies only to slotted items with power above zero that are not
                    // bows, and only when that slot is empty.
                    if (forceAutoEquip && item.slot != Inventory.EquipSlot.NONE && item.power > 0 && item.type != ItemDef.ItemType.BOW)
                    {
                        if (actor.inventory.getEquippedItem(item.slot) == null)
                        {
                            actor.equipItem(insance);
                        }
                    }
                }

                if (gold > 0)
                {
                    GameEventLog.instance.onGameEvent(gold + " gold", MyGameMgr.getInstance().iconTexCoins);
                    SoundPoolMgr.instance.playClip(gameObject, MyGameMgr.getInstance().clipCoins);

                    // Each announcement waits 0.3 seconds until the running total reaches 2.0, so
                    // at most seven waits occur (0.3 × 7 = 2.1) and any later items are announced
                    // at once.
                    if (totalLootTime < 2.0f)
                    {
                        yield return new WaitForSeconds(0.3f);
                        totalLootTime += 0.3f;
                    }
                }

                foreach (string id in itemList)
                {
                    ItemDef itemDef = ItemDefMgr.getItemDef(id);
                    // Item ids are looked up again so that the same list added above is announced.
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

        // "Empty" is logged when the roll gave no gold and no items, and also when the loot failed
        // or the definition was missing.
        if (!hasContents)
        {
            GameEventLog.instance.onGameEvent("Empty");
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawSphere(transform.position, 0.25f);
    }
}
