/*
 * Listener that melts its object on the first accepted hit. A coroutine drives the material's
 * _DissolvePower from about 1.5 down to 0.4 over roughly 1.65 seconds, then force-destroys the
 * WorldTarget at its last hit position with Fire damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldTargetIceBarrier : WorldTargetListener
 {
    protected bool isMelting;

    //======================================================

    void Awake()
    {
        WorldTarget worldTarget = GetComponent<WorldTarget>();
        worldTarget.addListener(this);
    }

    //======================================================

    public override void onWorldTargetHit()
    {
        // isMelting is never cleared, so later hits start no second melt.
        if(isMelting)
        {
            return;
        }

        isMelting = true;

        StartCoroutine(meltIce());
    }

    //------------------------------------------------------
    
    protected IEnumerator meltIce()
    {
        GetComponent<Renderer>().material.SetFloat("_DissolvePower", 1f);

        bool done = false;
        float timeElapsed = 0f;

        while (!done)
        {
            timeElapsed += Time.deltaTime;

            // Example: at 0.75 s alpha is 0.5 and the value 1.0; the loop ends once alpha reaches
            // 1.1, that is 0.4.
            float alpha = timeElapsed / 1.5f;
            if (alpha >= 1.1f)
            {
                alpha = 1.1f;
                done = true;
            }

            GetComponent<Renderer>().material.SetFloat("_DissolvePower", 1.5f-alpha);

            yield return null;
        }

        WorldTarget worldTarget = GetComponent<WorldTarget>();
        worldTarget.forceDestroy(worldTarget.getLastHitPos(), GameEventMgr.DamageType.Fire);
    }
}
