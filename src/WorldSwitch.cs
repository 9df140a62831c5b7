/*
 * Implements a switch the player toggles in the world. onActivate checks range and a cooldown,
 * then flips state. onStateChange either snaps or animates each tTarget transform between its
 * start pose and the pose of the tSwitchOn transform at the same index. finishStateChange then
 * sets the on and off sets of renderers, emitters, objects and components to match. state is saved
 * to the data table and read back at init level THREE, where it is applied without animation;
 * subclasses hook the start and end of each change through the two virtual notify methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldSwitch : GameBehaviourPersistent
{
    /// <summary>
    /// Horizontal distance (Y ignored) the current actor must be within for onActivate to toggle;
    /// zero or less skips the range check.
    /// </summary>
    public float activateRange;
    public AnimatorGameModel.ActionID actionID;
    public Transform tActionIKTarget;
    /// <summary>
    /// Passed to setIKTarget in x, y, z order while the action plays.
    /// </summary>
    public Vector3 vActionIKTime = new Vector3(0.5f, 0.2f, 0.3f);

    /// <summary>
    /// Editor value is the starting state when no data table exists.
    /// </summary>
    public bool state;
    /// <summary>
    /// Length in seconds of the animated transition; zero or less makes every change instant. It
    /// also sets the activation cooldown, which never drops below 0.3 seconds.
    /// </summary>
    public float animateTime;
    public string gameFlag;

    /// <summary>
    /// tTarget and tSwitchOn are paired by index, so tSwitchOn needs at least as many entries as
    /// tTarget; a tSwitchOn transform only supplies the on pose captured in Awake.
    /// </summary>
    public Transform[] tTarget;
    public Transform[] tSwitchOn;

    public Renderer[] renderSwitchOn;
    public Renderer[] renderSwitchOff;
    public ParticleSystem[] particleSwitchOn;
    public ParticleSystem[] particleSwitchOff;
    public ParticleEmitter[] emitSwitchOn;
    public ParticleEmitter[] emitSwitchOff;
    public GameObject[] objSwitchOn;
    public GameObject[] objSwitchOff;
    public MonoBehaviour[] compSwitchOn;
    public MonoBehaviour[] compSwitchOff;

    public SpawnNpc[] spawnSwitchOn;

    public string msgOn;

    protected static string PROP_STATE = "state";

    protected Vector3[] posStart;
    protected Quaternion[] rotStart;
    protected Vector3[] posSwitchOn;
    protected Quaternion[] rotSwitchOn;

    /// <summary>
    /// Time.time of the last accepted toggle; Awake starts it at -999 so the first activation
    /// always passes the cooldown.
    /// </summary>
    protected float timeLastActivate;

    public bool allowSwitchOff = true;

    //======================================================

    void Awake()
    {
        // Both endpoints are captured once here, so moving a target or a tSwitchOn transform later
        // does not change where the transition goes.
        posStart = new Vector3[tTarget.Length];
        rotStart = new Quaternion[tTarget.Length];
        posSwitchOn = new Vector3[tTarget.Length];
        rotSwitchOn = new Quaternion[tTarget.Length];

        for (int i=0; i<tTarget.Length; ++i)
        {
            posStart[i] = tTarget[i].position;
            rotStart[i] = tTarget[i].rotation;

            posSwitchOn[i] = tSwitchOn[i].position;
            rotSwitchOn[i] = tSwitchOn[i].rotation;
        }

        timeLastActivate = -999f;

        GameMgr.registerGameBehaviour(this);
    }

    //======================================================

    public override void onGameInit(InitLevel initlevel)
    {
        // Only level THREE applies the saved state, and passing false makes it instant.
        // finishStateChange still runs, so a switch saved as on replays its AudioSource, calls
        // checkSpawn and skips the on message.
        if(initlevel == InitLevel.THREE)
        {
            if (hasDataTable())
            {
                DataTable dataTable = getDataTable();
                state = dataTable.getBool(PROP_STATE);
            }

            onStateChange(false);
        }
    }

    //------------------------------------------------------

    public override void onGameSave()
    {
        DataTable dataTable = getDataTable();

        dataTable.setBool(PROP_STATE, state);
    }

    //======================================================

    public void onActivate()
    {
        // Out of range, the actor turns toward the switch and runs StepActivate instead, and the
        // call returns without toggling; the result of runAction is ignored.
        if(activateRange > 0f)
        {
            if (!PlayerInterface.instance.currentActor.isInRangePositionIgnoreY(transform.position, activateRange))
            {
                PlayerInterface.instance.currentActor.facePos(transform.position);

                if (!PlayerInterface.instance.currentActor.gameModel.animatorGameModel.runAction(AnimatorGameModel.ActionID.StepActivate))
                {
                }

                return;
            }
        }

        // With animateTime 1.0, a second toggle is accepted only after 1.0 seconds; with
        // animateTime 0 it is accepted after 0.3 seconds. The time is stamped before the
        // allowSwitchOff check, so a refused attempt still restarts the cooldown.
        if (Time.time > timeLastActivate + Mathf.Max(animateTime, 0.3f))
        {
            timeLastActivate = Time.time;

            if (!allowSwitchOff && state)
                return;

            state = !state;

            // The achievement is recorded only when turning on with a gameFlag set; turning off
            // records nothing.
            if(state && Util.isValid(gameFlag))
            {
                PlayerDataMgr.instance.achievementMgr.ensureAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.SWITCH, gameFlag));
            }

            onStateChange(true);
        }
    }

    //------------------------------------------------------

    protected void onStateChange(bool canAnimate)
    {
        // The animated path hands over to the coroutine, which runs the notify and finish steps
        // itself. Otherwise they run here in the same order: start notification, pose, then
        // finish.
        if (canAnimate && animateTime > 0f)
        {
            StartCoroutine(doAnimateStateChange());
        }
        else
        {
            notifyStartStateChange();

            if (tSwitchOn != null)
            {
                if (state)
                {
                    for (int i = 0; i < tTarget.Length; ++i)
                    {
                        tTarget[i].position = posSwitchOn[i];
                        tTarget[i].rotation = rotSwitchOn[i];
                    }
                }
                else
                {
                    for (int i = 0; i < tTarget.Length; ++i)
                    {
                        tTarget[i].position = posStart[i];
                        tTarget[i].rotation = rotStart[i];
                    }
                }
            }

            finishStateChange();
        }
    }

    //------------------------------------------------------

    protected IEnumerator doAnimateStateChange()
    {
        // With an action set, the current actor plays it and faces the switch, and the pose change
        // waits 0.5 seconds; with NONE the change starts at once.
        if (actionID != AnimatorGameModel.ActionID.NONE)
        {
            PlayerInterface.instance.currentActor.gameModel.animatorGameModel.runAction(actionID, true);
            PlayerInterface.instance.currentActor.facePos(transform.position);

            if (tActionIKTarget != null)
            {
                PlayerInterface.instance.currentActor.gameModel.animatorGameModel.setIKTarget(tActionIKTarget,
                                                                                                vActionIKTime.x,
                                                                                                vActionIKTime.y,
                                                                                                vActionIKTime.z);
            }

            yield return new WaitForSeconds(0.5f);
        }

        notifyStartStateChange();

        float timeElapsed = 0f;
        bool done = false;

        while (!done)
        {
            // alpha is computed before timeElapsed grows, so the first frame draws alpha 0 and the
            // last frame draws exactly 1. Example: animateTime 1 at 0.25 s per frame draws 0,
            // 0.25, 0.5, 0.75, 1.
            float alpha = timeElapsed / animateTime;
            timeElapsed += Time.deltaTime;

            if (alpha >= 1f)
            {
                alpha = 1f;
                done = true;
            }

            if (tSwitchOn != null)
            {
                if (state)
                {
                    for (int i = 0; i < tTarget.Length; ++i)
                    {
                        tTarget[i].position = Vector3.Lerp(posStart[i], posSwitchOn[i], alpha);
                        tTarget[i].rotation = Quaternion.Slerp(rotStart[i], rotSwitchOn[i], alpha);
                    }
                }
                else
                {
                    // Turning off interpolates from the on pose back to the start pose; both
                    // directions start from a captured endpoint, not from the current pose.
                    for (int i = 0; i < tTarget.Length; ++i)
                    {
                        tTarget[i].position = Vector3.Lerp(posSwitchOn[i], posStart[i], alpha);
                        tTarget[i].rotation = Quaternion.Slerp(rotSwitchOn[i], rotStart[i], alpha);
                    }
                }
            }

            yield return null;
        }

        finishStateChange();

        // The on message appears only after an animated change, never on an instant one such as
        // the init restore.
        if(state)
        {
            if(Util.isValid(msgOn))
            {
                MyGameMgr.getInstance().showMessage(msgOn);
            }
        }
    }

    //------------------------------------------------------

    protected void finishStateChange()
    {
        // Each on set follows state and each off set follows its inverse, so after every change
        // the two sets are mirror images.
        for (int i = 0; i < renderSwitchOn.Length; ++i)
            renderSwitchOn[i].enabled = state;

        for (int i = 0; i < emitSwitchOn.Length; ++i)
            emitSwitchOn[i].emit = state;

        for (int i = 0; i < particleSwitchOn.Length; ++i)
            particleSwitchOn[i].enableEmission = state;

        for (int i = 0; i < objSwitchOn.Length; ++i)
            objSwitchOn[i].SetActive(state);

        for (int i = 0; i < compSwitchOn.Length; ++i)
            compSwitchOn[i].enabled = state;

        for (int i = 0; i < renderSwitchOff.Length; ++i)
            renderSwitchOff[i].enabled = !state;

        for (int i = 0; i < emitSwitchOff.Length; ++i)
            emitSwitchOff[i].emit = !state;

        for (int i = 0; i < particleSwitchOff.Length; ++i)
            particleSwitchOff[i].enableEmission = !state;

        for (int i = 0; i < objSwitchOff.Length; ++i)
            objSwitchOff[i].SetActive(!state);

        for (int i = 0; i < compSwitchOff.Length; ++i)
            compSwitchOff[i].enabled = !state;

        // Sound, spawning and the layer change happen only when the new state is on.
        if (GetComponent<AudioSource>() != null && state)
            GetComponent<AudioSource>().Play();

        if(state)
        {
            for(int i=0; i<spawnSwitchOn.Length; ++i)
            {
                spawnSwitchOn[i].checkSpawn(true);
            }
        }

        // A switch that cannot be turned off moves to the default layer once it is on; nothing in
        // this class moves it back.
        if(state && !allowSwitchOff)
        {
            gameObject.layer = MyGameMgr.LAYER_DEFAULT;
        }

        // Subclasses are notified only after every side effect above has been applied.
        notifyStateChange();
    }

    //------------------------------------------------------

    protected virtual void notifyStartStateChange()
    {}

    //------------------------------------------------------

    protected virtual void notifyStateChange()
    {}
}
