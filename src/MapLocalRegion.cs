/*
 * Tracks the player on a local map region. Entering the trigger makes this region current on the
 * local map overlay. While the component is enabled, a coroutine writes the player's normalised
 * position inside the collider bounds once a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapLocalRegion : MonoBehaviour
{
    public string groupId;

    protected GuiMapLocalOverlay localMap;
    Vector2 tmpMapPos;

    void Start()
    {
        // The overlay is looked up once, so OnTriggerEnter relies on one being present in the
        // scene.
        localMap = (GuiMapLocalOverlay)FindObjectOfType(typeof(GuiMapLocalOverlay));
    }

    void OnEnable()
    {
        if (GameMgr.instance == null) { return; }

        StartCoroutine(doMapPosUpdate());
    }

    void OnTriggerEnter(Collider other)
    {
        if (GameMgr.instance == null) { return; }

        if (other.gameObject != PlayerInterface.instance.currentActor.gameObject)
        {
            return;
        }

        PlayerDataMgr.instance.mapScene = Application.loadedLevelName;
        this.localMap.loadMapTexture(Application.loadedLevelName);
        this.localMap.groupId = groupId;
        this.localMap.setCurrentRegion(this);
    }

    public void updateMapPos()
    {
        // mapPos is updated only while the player is within the bounds; outside them it keeps its
        // last value.
        if (calcMapPos(PlayerInterface.instance.currentActor.myTransform.position, out tmpMapPos))
        {
            PlayerDataMgr.instance.mapPos = tmpMapPos;
        }
    }

    IEnumerator doMapPosUpdate()
    {
        while (true)
        {
            updateMapPos();
            yield return new WaitForSeconds(1f);
        }
    }

    virtual public bool calcMapPos(Vector3 pos, out Vector2 mapPos)
    {
        if (GetComponent<Collider>().bounds.Contains(pos))
        {
            mapPos = Vector2.zero;
            // Example: bounds with min x 10 and size x 20, and the player at x 15, give 0.25; the
            // world z axis becomes map y.
            mapPos.x = (pos.x - GetComponent<Collider>().bounds.min.x) / GetComponent<Collider>().bounds.size.x;
            mapPos.y = (pos.z - GetComponent<Collider>().bounds.min.z) / GetComponent<Collider>().bounds.size.z;
            return true;
        }
        mapPos = Vector2.zero;
        return false;
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject != PlayerInterface.instance.currentActor.gameObject)
        {
            return;
        }
    }
}
