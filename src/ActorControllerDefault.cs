/*
 * Walks a GameActor toward seekPos. It registers with GameMgr with a 0.25 value and updateFrame
 * set. onUpdate refreshes the path, itself throttled by pathCalcInterval, and onFrame steers each
 * frame toward either seekPos or the next path corner before calling the actor's doMovement. At
 * init level THREE, seekPos is set to the actor's current position so that it stays put until
 * given a target.
 */
using UnityEngine;
using UnityEngine.AI;

public class ActorControllerDefault : ActorController
{
    protected GameActor m_actor;

    public bool doMovement = true;


    private void Awake()
    {
        myTransform = transform;
        m_actor = GetComponent<GameActor>();
        GameMgr.registerGameBehaviour(this, 0.25f);
        updateFrame = true;
    }

    public override void onGameInit(GameBehaviour.InitLevel level)
    {
        if (level == GameBehaviour.InitLevel.ZERO)
        {
        }
        else if (level == GameBehaviour.InitLevel.THREE)
        {
            seekPos = myTransform.position;
            initPathing();
        }
    }


    public override void onUpdate()
    {
        if (!doMovement) return;

        updatePath();
    }

    public override void onFrame()
    {
        if (!doMovement) return;

        // moveDir is cleared every frame, so an arrived actor still calls doMovement but with no
        // direction.
        m_actor.moveDir = Vector3.zero;

        if (m_actor.isDead)
        {
            return;
        }

        if (!isAtSeekPos())
        {
            // Without a complete path, the actor heads straight for seekPos.
            if (!pathFound)
            {
                m_actor.updateMoveDir(seekPos);
            }
            else
            {
                // Several corners reached in one frame are skipped in a row; the loop stops when
                // nextPathPos runs past the last corner and points nextPos at seekPos.
                while (isAtNextPathPos())
                {
                    if (!nextPathPos())
                    {
                        break;
                    }
                }
                m_actor.updateMoveDir(nextPos);
            }
        }
        else
        { // at seek position
        }

        m_actor.doMovement();
    }


    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(seekPos, 0.5f);

        if (path != null)
        {
            for (int i = 0; i < (path.corners.Length - 1); i++)
            {
                Gizmos.DrawLine(path.corners[i], path.corners[i + 1]);
            }
        }
    }
}
