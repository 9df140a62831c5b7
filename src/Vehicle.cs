/*
 * Implements a persistent ridable mount. It can be unlocked once by consuming an inventory item,
 * summoned to fly to the player, mounted and dismounted. Mounting starts with `onActivate`
 * (directly or after `doSummon`), which calls `startMount`, then the actor's `setVehicle`.
 * `configureRidable` parents the ridable to the rider, and `onDeactivate` undoes that. Position,
 * rotation and the remaining unlock requirement are saved and restored through a persistent data
 * table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Vehicle : GameBehaviourPersistent {

    public GameModelRidable gameModelRidable;
    public float controllerRadius = 0.8f;
    public float controllerHeight = 2;

    /// <summary>
    /// ID of the item needed to unlock the vehicle; an empty value means it is already unlocked.
    /// </summary>
    public string itemUnlock = string.Empty;

    public static string PROP_POS = "Position";
    public static string PROP_ROT = "Rotation";
    public static string PROP_ITEM_UNLOCK = "ItemUnlock";

    void Awake()
    {
        if (GameMgr.instance == null)
        {
            return;
        }
        gameModelRidable = transform.root.GetComponent<GameModelRidable>();
        GameMgr.registerGameBehaviour(this, 3);
        restoreData();
    }

    private void onActivate()
    {
        // The item is consumed only on the first successful use; clearing `itemUnlock` makes later
        // activations mount directly, and the cleared state is saved by `onGameSave`.
        if (Util.isValid(itemUnlock))
        {
            ItemInstance itemInstance = PlayerInterface.instance.currentActor.inventory.findItembyId(itemUnlock);
            if (itemInstance != null)
            {
                PlayerInterface.instance.currentActor.inventory.consumeItemInstance(itemInstance);
                MyGameMgr.getInstance().showMessage("You used a " + itemInstance.def.name);
                itemUnlock = string.Empty;
            }
            else
            {
                MyGameMgr.getInstance().showMessage("You need to purchase a deed.");
            }
        }
        if (!Util.isValid(itemUnlock))
        {
            StartCoroutine(startMount());
        }
    }

    private IEnumerator startMount()
    {
        // With a weapon drawn, the player is held still and taken out of combat readiness each
        // frame for about 0.7 s before mounting is tried.
        if (PlayerInterface.instance.currentActor.gameModel.weaponInHand)
        {
            float timeElapsed = 0;
            bool done = false;
            while (!done)
            {
                if (timeElapsed > 0.7f)
                {
                    done = true;
                }
                timeElapsed += Time.deltaTime;
                PlayerInterface.instance.stopMovement();
                PlayerInterface.instance.currentActor.isCombatReady = false;
                yield return null;
            }
        }
        // If the weapon is still in hand after the wait, no mount happens.
        if (!PlayerInterface.instance.currentActor.gameModel.weaponInHand)
        {
            PlayerInterface.instance.currentActor.setVehicle(this);
            if(gameModelRidable.GetComponent<AudioSource>() != null)
            {
                gameModelRidable.GetComponent<AudioSource>().Play();
            }
        }
	}

    public virtual void onSummon()
    {
        StartCoroutine(doSummon());
    }

    private IEnumerator doSummon()
    {
        // The ridable starts 5 units behind the main camera, then flies toward the player's
        // position as captured at this moment.
        Vector3 posStart = CameraMgr.instance.tCamMain.position + (CameraMgr.instance.tCamMain.forward * -5);
        gameModelRidable.transform.position = posStart;

        TransformMoverAnimator tma = TransformMoverAnimator.configure(gameModelRidable.gameObject, gameModelRidable.rideSpeed, true, null);
        Vector3 pos = PlayerInterface.instance.currentActor.myTransform.position;
        gameModelRidable.animator.SetBool("Flying", true);

        List<Vector3> list = new List<Vector3>();
        list.Add(pos);
        tma.startMove(list, 0);

        yield return null;

        bool done = false;
        float timeElapsed = 0;
        while(!done)
        {
            timeElapsed += Time.deltaTime;
            // The flight ends once the ridable is within 2 units of the player or 2 seconds have
            // passed, whichever comes first; the ridable's coroutines are then stopped before
            // activation.
            if (Vector3.Distance(gameModelRidable.transform.position, PlayerInterface.instance.currentActor.myTransform.position) < 2.0f)
            {
                done = true;
            }
            else if(timeElapsed > 2.0f)
            {
                done = true;
            }
            else
            {
                yield return null;
            }
        }
        gameModelRidable.StopAllCoroutines();
        onActivate();
    }

	public void configureRidable(GameActor srcActor)
    {
        GameObject obj = gameModelRidable.gameObject;
        obj.transform.parent = srcActor.myTransform;
        obj.transform.localPosition = gameModelRidable.offsetFromPlayer;
        obj.transform.localRotation = Quaternion.identity;
        gameModelRidable.actor = srcActor;
        srcActor.gravity = gameModelRidable.gravity;
        // The rider's model is reparented onto the ridable's back mount point, while the ridable
        // itself is parented to the rider's transform.
        srcActor.gameModel.transform.parent = gameModelRidable.getMountPoint(GameModel.MountPointID.Back);
        srcActor.gameModel.transform.localPosition = Vector3.zero;
        srcActor.gameModel.transform.localRotation = Quaternion.identity;
        // Any non-negative gravity value is treated as flight.
        if(gameModelRidable.gravity >= 0)
        {
            srcActor.isFlying = true;
        }
        GameUtil.setLayerRecursively(gameModelRidable.gameObject, MyGameMgr.LAYER_PLAYER_MODEL);
        srcActor.placeMyselfOnGround();
        startCheckForDismount();
    }

    public void onDeactivate(GameActor srcActor)
    {
        // The model's world position is captured before reparenting, so the actor is placed where
        // the rider visually was.
        Vector3 pos = srcActor.gameModel.transform.position;
        srcActor.gameModel.transform.parent = srcActor.myTransform;
        srcActor.gameModel.transform.localPosition = Vector3.zero;
        srcActor.gameModel.transform.localRotation = Quaternion.identity;
        srcActor.gravity = GameActor.DEFAULT_GRAVITY;
        srcActor.isFlying = false;
        if(srcActor.isPlayer())
        {
            PlayerInterface.instance.stopMovement();
        }
        gameModelRidable.transform.parent = null;
        srcActor.transform.position = pos;
        srcActor.placeMyselfOnGround();
        gameModelRidable.notifyDeactivated();
    }

    public void startCheckForDismount()
    {
        StartCoroutine(checkForDismount());
    }

    protected void restoreData()
    {
        DataTable dt = getDataTable();
        // Marks the table persistent so vehicle state survives scene changes.
        dt.persistent = true;

        if (dt.hasKey(PROP_POS))
        {
            Vector3 pos = dt.getVector3(PROP_POS);
            Vector3 rot = dt.getVector3(PROP_ROT);
            gameModelRidable.transform.position = pos;
            gameModelRidable.transform.rotation = Quaternion.Euler(rot);
        }

        if (dt.hasKey(PROP_ITEM_UNLOCK))
        {
            itemUnlock = dt.getString(PROP_ITEM_UNLOCK);
        }
    }

    public override void onGameSave()
    {
        DataTable dt = getDataTable();
        dt.setVector3(PROP_POS, gameModelRidable.transform.position);
        dt.setVector3(PROP_ROT, gameModelRidable.transform.eulerAngles);
        dt.setString(PROP_ITEM_UNLOCK, itemUnlock);
    }

    private IEnumerator checkForDismount()
    {
        // Waits one frame, then restores the activatable layer: immediately if there is no rider,
        // otherwise 2 seconds after the rider leaves.
        yield return null;

        if (gameModelRidable.actor == null)
        {
            gameObject.layer = MyGameMgr.LAYER_ACTIVATABLE;
        }
        else
        {
            while (gameModelRidable.actor != null)
            {
                yield return null;
            }
            yield return new WaitForSeconds(2.0f);
            gameObject.layer = MyGameMgr.LAYER_ACTIVATABLE;
        }
    }
}
