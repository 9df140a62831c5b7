/*
 * Steers a flying actor horizontally along the same path logic but checks arrival in 3D and sets a
 * separate vertical speed, moveY, toward seekPos's height. A dead flyer keeps moving straight down
 * at a moveY of -3 every frame instead of stopping.
 */
using UnityEngine;
using UnityEngine.AI;

public class ActorControllerFlyer : ActorControllerDefault
{

    public float speedAscend = 4.0f;

    public override void onFrame()
    {
        if (!doMovement) return;

        m_actor.moveDir = Vector3.zero;

        if (m_actor.isDead)
        {
            m_actor.moveDir = -Vector3.up;
            m_actor.moveY = -3.0f;
            m_actor.doMovement();
            return;
        }

        if (!isAtSeekPosWithHeight())
        {
            if (!pathFound)
            {
                m_actor.updateMoveDir(seekPos);
            }
            else
            {
                while (isAtNextPathPos())
                {
                    if (!nextPathPos())
                    {
                        break;
                    }
                }
                m_actor.updateMoveDir(nextPos);
            }
            // moveY is the y part of the unit vector toward seekPos times speedAscend: for a
            // target 3 units up and 4 across, 0.6 × 4 gives 2.4.
            m_actor.moveY = (seekPos - m_actor.myTransform.position).normalized.y * speedAscend;
        }
        else
        { // at seek position
            // Arrival is checked in 3D, so climbing stops once the actor is within 0.6 units of
            // seekPos.
            m_actor.moveY = 0;
        }

        m_actor.doMovement();
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(seekPos, 0.5f);

        if (path != null)
        {
            Debug.Log("path length drawn: " + path.corners.Length);
            for (int i = 0; i < (path.corners.Length - 1); i++)
            {
                Gizmos.DrawLine(path.corners[i], path.corners[i + 1]);
            }
        }
    }
}
