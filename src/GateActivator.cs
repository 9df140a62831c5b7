/*
 * Trigger volume: when an object on the actor layer enters, it plays its own audio source if it
 * has one and asks the linked gate to activate after an optional delay.
 */
using UnityEngine;
using System.Collections;

public class GateActivator : MonoBehaviour
{
    public Gate gate;
    public float delay = 0;
    
    void Start()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == MyGameMgr.LAYER_ACTOR)
        {
            if(GetComponent<AudioSource>() != null)
            {
                GetComponent<AudioSource>().Play();
            }
            StartCoroutine(doGateActivate());
        }
    }

    void onActivate()
    {       
    }

    /// <summary>
    /// isOpen is checked before and after the delay, so the call is skipped if the gate opened in
    /// the meantime; an open MANUAL gate would otherwise be closed by it.
    /// </summary>
    IEnumerator doGateActivate()
    {
        if(!gate.isOpen)
        {
            if(delay > 0)
            {
                yield return new WaitForSeconds(delay);
            }
            if (!gate.isOpen)
            {
                gate.onActivate();
            }
        }
        
    }
    
}
