using UnityEngine;

/// <summary>
/// One pooled prefab instance shown on a GameModel for an equipped item: which item and PrefabDef
/// it stands for and the instance's transform.
/// </summary>
public class ItemMeshInfo
{
	public ItemInstance itemInstance;
	public PrefabDef myDef;
	public Transform myTransform;

	public ItemMeshInfo(ItemInstance itemInstance, PrefabDef myDef, Transform myTransform)
	{
		this.itemInstance = itemInstance;
		this.myDef = myDef;
		this.myTransform = myTransform;
	}

	/// <summary>
	/// Attaches the instance to the model at the PrefabDef's mount (the model root when it names
	/// none). A weapon that is not in hand goes to the matching sheath mount when the model has one.
	/// </summary>
	public void attachMesh(GameModel model)
	{
		GameModel.MountPointID mountId = GameModel.MountPointID.Root;
		if (Util.isValid(myDef.mountName))
		{
			mountId = GameModel.convertMountPointName(myDef.mountName);
		}

		bool sheathed = false;
		if (itemInstance.def.isWeapon() && model.weaponInHand == false)
		{
			GameModel.MountPointID sheathId = mountId;
			if (mountId == GameModel.MountPointID.Primary)
			{
				sheathId = GameModel.MountPointID.PrimarySheathed;
				if (itemInstance.def.type == ItemDef.ItemType.BOW && model.getMountPoint(GameModel.MountPointID.BowSheathed) != null)
				{
					sheathId = GameModel.MountPointID.BowSheathed;
				}
			}
			else if (mountId == GameModel.MountPointID.Secondary)
			{
				sheathId = GameModel.MountPointID.SeconarySheathed;
			}
			if (sheathId != mountId && model.getMountPoint(sheathId) != null)
			{
				mountId = sheathId;
				sheathed = true;
			}
		}

		model.attach(myTransform.gameObject, mountId);
		if (sheathed)
		{
			MountInfoSheathed.configureIfExists(myTransform.gameObject);
		}
		else
		{
			MountInfo.configureIfExists(myTransform.gameObject);
		}
	}

	/// <summary>
	/// Hands the instance back to the object pool.
	/// </summary>
	public void release()
	{
		if (myTransform != null)
		{
			ObjectPoolMgr.instance.returnObject(myTransform.gameObject);
		}
	}
}
