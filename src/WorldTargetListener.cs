/*
 * Base listener with empty hit, destroy and restore callbacks that WorldTarget calls on each
 * registered listener.
 */
using UnityEngine;

public class WorldTargetListener : MonoBehaviour
{
    public virtual void onWorldTargetHit()
    {}

    //------------------------------------------------------

    public virtual void onWorldTargetDestroy()
    {}
    
    //------------------------------------------------------

    public virtual void onWorldTargetRestore()
    {}
}
