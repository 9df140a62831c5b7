using UnityEngine;

/// <summary>
/// Tells the player what a dialog gave (or took): gold, an item or experience, shown on the cut
/// scene text panel for a time and written to the game log.
/// </summary>
public class EvtReward : EvtShowText {
	public enum RewardType {
		GOLD,
		ITEM,
		XP,
	}

	protected RewardType rewardType;
	protected int amount;
	protected string itemId;

	public EvtReward() {
	}

	/// <summary>
	/// Gold received; a negative amount was paid.
	/// </summary>
	public static EvtReward create(float duration, int gold) {
		return create(duration, gold, RewardType.GOLD);
	}

	public static EvtReward create(float duration, string itemId, int amount) {
		EvtReward evt = create(duration, amount, RewardType.ITEM);
		evt.itemId = itemId;
		return evt;
	}

	public static EvtReward create(float duration, int amount, RewardType rewardType) {
		EvtReward evt = (EvtReward) ScriptableObject.CreateInstance(typeof(EvtReward));
		evt.duration = duration;
		evt.amount = amount;
		evt.rewardType = rewardType;
		evt.allowContinue = true;
		return evt;
	}

	public string getRewardText() {
		if (rewardType == RewardType.GOLD) {
			if (amount < 0) {
				return "You paid " + (-amount) + " gold.";
			}
			return "You received " + amount + " gold.";
		}
		if (rewardType == RewardType.ITEM) {
			string itemName = ItemDefMgr.getItemDef(itemId).name;
			if (amount > 1) {
				return "You received: " + itemName + " x" + amount;
			}
			return "You received: " + itemName;
		}
		return "You gained experience.";
	}

	public override void onActivate(CutScene cs) {
		title = string.Empty;
		txt = getRewardText();
		GameEventLog.instance.onGameEvent(txt);
		base.onActivate(cs);
	}
}
