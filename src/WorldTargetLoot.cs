/*
 * Listener that, when its WorldTarget is destroyed, takes a loot container from the pool and
 * places it at the collider's centre. It gives the container lootId, generates its contents and,
 * if the container has a Rigidbody, pushes it upward with a unit impulse.
 */
using UnityEngine;

public class WorldTargetLoot : WorldTargetListener
 {
    public GameObject prefabLootContainer;
    public string lootId;

    //======================================================

    void Awake()
    {
        WorldTarget worldTarget = GetComponent<WorldTarget>();
        worldTarget.addListener(this);
    }

    //======================================================

    public override void onWorldTargetDestroy()
    {
        if (prefabLootContainer != null)
        {
            GameObject gameObj = ObjectPoolMgr.instance.retrieveAutoObject(prefabLootContainer);
            gameObj.transform.position = GetComponent<Collider>().bounds.center;

            // The LootContainer may sit on the pooled object itself or on any child.
            LootContainer loot = gameObj.GetComponentInChildren<LootContainer>();
            loot.lootId = lootId;
            loot.generateContents();

            if (gameObj.GetComponent<Rigidbody>() != null)
            {
                gameObj.GetComponent<Rigidbody>().AddForce(Vector3.up, ForceMode.Impulse);
            }
        }
    }
}
