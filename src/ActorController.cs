/*
 * Gives actors a target position, seekPos, and a NavMesh path toward it. updatePath recalculates
 * the path at most once per pathCalcInterval and aims nextPos at the first corner. Callers then
 * use isAtNextPathPos and nextPathPos to walk corner by corner, falling back to seekPos when the
 * path ends or isn't complete. initPathing has to run before updatePath, and every distance check
 * reads myTransform, which ActorControllerDefault sets in Awake.
 */
using UnityEngine;
using UnityEngine.AI;

public class ActorController : GameBehaviour
{
    public Vector3 seekPos;
    public Vector3 seekLook;

    protected Transform myTransform;
    protected NavMeshPath path;
    protected bool pathFound;
    protected float timeLastPathCalculation;
    protected Vector3 nextPos;
    protected int currentWaypoint;

    /// <summary>
    /// Seconds between path recalculations.
    /// </summary>
    protected float pathCalcInterval = 1.0f;

    protected Vector3 lastPathSeekPos;

    protected NavMeshHit navHit;

    protected Vector3 vScratch = Vector3.zero;

    public void initPathing()
    {
        path = new NavMeshPath();
        // Starting far in the past makes the first updatePath call recalculate at once.
        timeLastPathCalculation = -9999;
    }

    public bool isAtSeekPos()
    {
        // Copying the actor's own y into the target ignores height: an actor at (0, 5, 0) with
        // seekPos (0.5, 0, 0) is 0.5 away, so it has arrived.
        vScratch = seekPos;
        vScratch.y = myTransform.position.y;

        if (Vector3.Distance(vScratch, myTransform.position) < 0.6f)
        {
            return true;
        }

        return false;
    }

    public bool isAtSeekPosWithHeight()
    {
        vScratch = seekPos;

        if (Vector3.Distance(vScratch, myTransform.position) < 0.6f)
        {
            return true;
        }
        return false;
    }


    public bool isAtNextPathPos()
    {
        vScratch = nextPos;
        vScratch.y = myTransform.position.y;
        if (Vector3.Distance(vScratch, myTransform.position) < 0.6f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Moving past the last corner sets nextPos to seekPos and returns false.
    /// </summary>
    protected bool nextPathPos()
    {
        currentWaypoint++;
        if (currentWaypoint >= path.corners.Length)
        {
            nextPos = seekPos;
            return false;
        }
        else
        {
            nextPos = path.corners[currentWaypoint];
            return true;
        }
    }

    protected void updatePath()
    {
        if ((Time.time - timeLastPathCalculation) > pathCalcInterval)
        {
            timeLastPathCalculation = Time.time;

            // An area mask of -1 allows every NavMesh area; the call's result is then replaced by
            // the status check, so only a complete path counts as found.
            pathFound = NavMesh.CalculatePath(myTransform.position, seekPos, -1, path);
            if (path.status == NavMeshPathStatus.PathComplete)
            {
                pathFound = true;
            }
            else
            {
                pathFound = false;
            }

            if (pathFound && path.corners.Length > 0)
            {
                nextPos = path.corners[0];

                currentWaypoint = 0;
                nextPos = path.corners[currentWaypoint];
            }
            else
            {
                nextPos = seekPos;
            }
        }
    }

    public void resetPathTimer()
    {
        // A zero timestamp lets the next updatePath recalculate once Time.time exceeds
        // pathCalcInterval.
        timeLastPathCalculation = 0;
    }

    public bool isValidSeekPos()
    {
        if (pathFound)
        {
            return true;
        }

        // Without a complete path, the position still counts as valid if world geometry lies
        // between 1 unit above and 3 units below it.
        if (Physics.Raycast(seekPos + Vector3.up, -Vector3.up, 4.0f, MyGameMgr.layerMaskWorld))
        {
            return true;
        }

        return false;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(seekPos, 0.5f);

        if (path != null)
        {
            Debug.Log("path length drawn: " + path.corners.Length);
            // Consecutive corners are joined in pairs, so a path with no corners draws nothing.
            for (int i = 0; i < (path.corners.Length - 1); i++)
            {
                Gizmos.DrawLine(path.corners[i], path.corners[i + 1]);
            }
        }
    }
}
