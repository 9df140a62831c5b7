/*
 * Sets the loot table of an attached LootChestAuto during Awake, copying one of four inspector
 * strings into its lootId according to the current player actor's class.
 */
using UnityEngine;

public class LootConfig : MonoBehaviour {

	public string lootWarrior;
	public string lootRogue;
	public string lootRanger;
	public string lootMage;

	private void Awake()
	{
		if(GameMgr.instance == null)
			return;

		LootChestAuto l = GetComponent<LootChestAuto>();
		if(l == null)
			return;

		// Paladin reuses the warrior string; any class not listed here leaves lootId unchanged.
		if(PlayerInterface.instance.currentActor.classId == "Warrior")
		{
			l.lootId = lootWarrior;
		}
		else if(PlayerInterface.instance.currentActor.classId == "Paladin")
		{
			l.lootId = lootWarrior;
		}
		else if(PlayerInterface.instance.currentActor.classId == "Rogue")
		{
			l.lootId = lootRogue;
		}
		else if(PlayerInterface.instance.currentActor.classId == "Ranger")
		{
			l.lootId = lootRanger;
		}
		else if(PlayerInterface.instance.currentActor.classId == "Mage")
		{
			l.lootId = lootMage;
		}
	}

	void Start () {
	
	}

}
