/*
 * Starts a coroutine, only when a game manager exists, that every 10 seconds tests whether the
 * current player actor's position lies inside this object's collider bounds.
 */
using UnityEngine;
using System.Collections;

public class JailCell : MonoBehaviour {
   
	// Use this for initialization
	void Start ()
    {
        if (GameMgr.instance == null)
            return;

        StartCoroutine(updateJailCell());
	}
	   
    IEnumerator updateJailCell()
    {
        while (true)
        {
            if (GetComponent<Collider>().bounds.Contains(PlayerInterface.instance.currentActor.myTransform.position))
            {
            }
            // The check repeats every 10 s for as long as the object lives.
            yield return new WaitForSeconds(10);
        }        
    }

    protected void checkRelease()
    {
 
    }

}
