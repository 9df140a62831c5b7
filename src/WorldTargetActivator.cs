/*
 * Listener that sets objToActivate to activeState when its WorldTarget is destroyed. On restore it
 * does the same if the target is already destroyed, so a saved destruction gives the same result
 * after loading.
 */
using UnityEngine;

public class WorldTargetActivator : WorldTargetListener
 {
    public GameObject objToActivate;
    public bool activeState = true;

    //======================================================

    void Awake()
    {
        // Needs a WorldTarget on the same GameObject; addListener ignores the duplicate from
        // WorldTarget's own Awake.
        WorldTarget worldTarget = GetComponent<WorldTarget>();
        worldTarget.addListener(this);
    }

    //======================================================

    public override void onWorldTargetHit()
    {}

    //------------------------------------------------------

    public override void onWorldTargetDestroy()
    {
        doActivate();
    }

    //------------------------------------------------------

    public override void onWorldTargetRestore()
    {
        WorldTarget worldTarget = GetComponent<WorldTarget>();
        if(worldTarget.hasBeenDestroyed())
        {
            doActivate();
        }
    }

    //======================================================

    protected void doActivate()
    {
        GameUtil.setActiveState(objToActivate, activeState);
    }
}
