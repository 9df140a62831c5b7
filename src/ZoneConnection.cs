/*
 * Moves the player to another scene. onActivate fires on trigger entry or on tap, checks a
 * start-up delay, riding, unlock conditions and the key lock, then plays the door animation or
 * sound and starts a fade-out with this object. onFadeOutComplete cancels with a fade-in if the
 * actor is dead or riding. Otherwise it autosaves, stores outgoing zone data or reads the stored
 * return target, sets the next scene and link target, and loads the GameLoader scene. hasFired
 * lets each connection fire only once per scene.
 */
using UnityEngine;

public class ZoneConnection : MonoBehaviour
{
    public string targetSceneName;
    public string targetObjectName;

    /// <summary>
    /// When set, trigger entry is ignored and the object goes on the activatable layer, so
    /// activation must come through onActivate directly.
    /// </summary>
    public bool tapToActivate;

    public GameObject objToAnimate;

    /// <summary>
    /// Optional spot the actor is moved to before the autosave; storeZoneData also takes its name
    /// and position as the return point.
    /// </summary>
    public Transform tSaveWorldPos;

    public string notes;

    public bool playDoorSound;

    public ConditionDef[] unlockConditions;
    public string msgConditions;

    public bool alternateDestination;
    public string altSceneName;
    public string altObjectName;
    public bool forceTemplateData;

    public ZoneData[] zoneData;
    
    protected bool hasFired;
    /// <summary>
    /// Time.time before which onActivate does nothing, set two seconds after Start.
    /// </summary>
    protected float minTimeActivate;
    public bool showOnLocalMap = true;

    protected ConditionalDataDef condDataDef;

    //======================================================

    void Start()
    {
        if (GameMgr.instance == null)
            return;

        condDataDef = new ConditionalDataDef();
        // Null entries in unlockConditions are skipped.
        if (unlockConditions != null)
        {
            for (int i = 0; i < unlockConditions.Length; ++i)
            {
                if (unlockConditions[i] != null)
                {
                    condDataDef.addCondition(unlockConditions[i]);
                }
            }
        }

        minTimeActivate = Time.time + 2f;

        hasFired = false;

        if(tapToActivate)
        {
            gameObject.layer = MyGameMgr.LAYER_ACTIVATABLE;
        }

        if(showOnLocalMap)
        {
            KGFMapIcon itsIcon = gameObject.AddComponent<KGFMapIcon>();
            itsIcon.itsDataMapIcon.itsCategory = "zone";
            itsIcon.SetTextureIcon(MyGameMgr.getInstance().iconTexZone);
            itsIcon.SetColor(Color.cyan);
            itsIcon.itsDataMapIcon.itsIconScale = 0.1f;
        }
    }

    //====================================================== EVENTS

    void OnTriggerEnter(Collider other)
    {
        if(tapToActivate)
            return;

        if(other.gameObject == PlayerInterface.instance.currentActor.gameObject)
        {
            onActivate();
        }
    }

    //====================================================== EVENTS

    public void onActivate()
    {
        if (hasFired)
            return;

        if (Time.time < minTimeActivate)
            return;

        if(PlayerInterface.instance.currentActor.isRiding)
        {
            MyGameMgr.getInstance().showMessage("You must first dismount", 2.5f);
            return;
        }

        if (!condDataDef.isConditionsMet())
        {
            if (Util.isValid(msgConditions))
            {
                MyGameMgr.getInstance().showMessage(msgConditions);
            }

            return;
        }

        // The key lock is checked after every other refusal, so tryActivate runs only when the
        // connection would otherwise fire.
        if (!KeyLock.tryActivate(gameObject))
            return;

        hasFired = true;
        
        DontDestroyOnLoad(SimpleGUI.instance.gameObject);

        if (objToAnimate != null)
        {
            if(objToAnimate.GetComponent<Animation>() != null)
                objToAnimate.GetComponent<Animation>().Play();

            if (objToAnimate.GetComponent<AudioSource>() != null)
                objToAnimate.GetComponent<AudioSource>().Play();
        }
        else
        {
            if(playDoorSound)
                SoundPoolMgr.instance.playClip(this.gameObject, MyGameMgr.getInstance().clipDoorway);
        }

        GuiFadeMgr.instance.fadeOut(0f, 0.5f, this.gameObject);
    }

    //------------------------------------------------------

    public void onFadeOutStart()
    {}

    //------------------------------------------------------

    public void onFadeOutComplete()
    {
        // A dead or riding actor cancels the move: the screen fades back in, and hasFired stays
        // true, so this connection will not fire again in this scene.
        if (PlayerInterface.instance.currentActor.isDead)
        {
            GuiFadeMgr.instance.fadeIn(0f, 1f, this.gameObject);
            return;
        }

        if (PlayerInterface.instance.currentActor.isRiding)
        {
            GuiFadeMgr.instance.fadeIn(0f, 1f, this.gameObject);
            return;
        }

        if (tSaveWorldPos != null)
            PlayerInterface.instance.currentActor.myTransform.position = tSaveWorldPos.position;

        GameState.saveGame(FileMgr.instance.getAutoSaveFilename());

        // With a target scene, outgoing zone data is written. Without one, targetSceneName and
        // targetObjectName are filled from the stored return data, which must happen before the
        // next line reads targetSceneName.
        if(Util.isValid(targetSceneName))
            ZoneData.storeZoneData(tSaveWorldPos, forceTemplateData, zoneData);
        else
            ZoneData.configZoneReturnData(this);

        PlayerDataMgr.instance.currentScene = targetSceneName;

        GameConfig.setLinkTarget(targetObjectName);

        MyGameMgr.globalState = MyGameMgr.GlobalState.LOADING;
        GameMgr.instance.notifyChangeScene();

        Application.LoadLevel("GameLoader");
    }

    //======================================================

    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;

        // Editor-only marker: a cyan sphere of radius 1 at the collider's centre.
        if (GetComponent<Collider>() != null)
        {
            Gizmos.DrawSphere(GetComponent<Collider>().bounds.center, 1f);
        }
    }

    //------------------------------------------------------

    void OnDrawGizmosSelected()
    {}
}
