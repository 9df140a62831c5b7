using UnityEngine;

/// <summary>
/// Training with a trainer (shown by EvtNpcTrain): a row for each attribute of the trainer's
/// TrainingConfig with the player's value. A tap on a row asks to buy a point; a confirmed purchase
/// raises the attribute by one for its price in gold. The trainer teaches from the config's min up
/// to its max; outside that range the tap says why. Done closes the panel.
/// </summary>
public class GuiTraining : SimpleEventHandler, ContainerListener
{
	public static GuiTraining instanceTraining;

	/// <summary>
	/// A point costs this much gold for each point of the value it trains to: from 4 to 5 costs 50.
	/// </summary>
	public static int GOLD_PER_POINT = 10;

	public SimpleText txtTitle;

	protected GameActorNpc currentNpc;
	protected SimpleGUIContainer myContainer;

	//==============================================================================
	void Awake()
	{
		instanceTraining = this;
		myContainer = GetComponent<SimpleGUIContainer>();
		myContainer.setContainerListener(this);
	}

	//==============================================================================
	public void initTraining(GameActorNpc actorNpc)
	{
		currentNpc = actorNpc;
		txtTitle.setText("Training with " + actorNpc.name);
	}

	//==============================================================================
	protected static int getPrice(int value)
	{
		return (value + 1) * GOLD_PER_POINT;
	}

	protected Attribute getAttribute(TrainingConfig config)
	{
		return PlayerInterface.instance.currentActor.attMgr.getAttribute(config.attId);
	}

	//==============================================================================
	/// <summary>
	/// One row for each attribute the trainer teaches, labelled with its name and the player's base value.
	/// </summary>
	public void refreshContents()
	{
		myContainer.resetGuiPool();
		int order = 0;
		foreach (TrainingConfig config in currentNpc.getNpcDef().listTrainingConfig)
		{
			SimpleGUIElement elem = myContainer.getGuiPoolElement();
			elem.setDataObject(config);
			elem.containerOrder = order++;
			elem.setLabelText(Attribute.attInfo[config.attId].name + "  " + (int)getAttribute(config).getBaseValue());
		}
		myContainer.layout();
	}

	public void preShowContents(SimpleGUIContainer container)
	{
		refreshContents();
	}

	public void postShowContents(SimpleGUIContainer container)
	{
	}

	public void preHideContents(SimpleGUIContainer container)
	{
	}

	public void selectionChanged(SimpleGUIContainer container)
	{
		if (myContainer.getSelection() == null)
		{
			return;
		}
		TrainingConfig config = (TrainingConfig)myContainer.getSelection().getDataObject();
		string attName = Attribute.attInfo[config.attId].name;
		int value = (int)getAttribute(config).getBaseValue();
		if (value < config.minSkillTrain)
		{
			MyGameMgr.getInstance().showMessage("You need " + config.minSkillTrain + " " + attName + " to train here.");
		}
		else if (value >= config.maxSkillTrain)
		{
			MyGameMgr.getInstance().showMessage(currentNpc.name + " can teach no more than " + config.maxSkillTrain + " " + attName + ".");
		}
		else
		{
			GuiConfirmDialog.instance.showConfirmDialog(this, false, "Train " + attName + " to " + (value + 1) + " for " + getPrice(value) + " gold?", config, DialogOption.CMD_TRAIN_CONFIRM, DialogOption.CMD_TRAIN_CANCEL, 1);
		}
	}

	//==============================================================================
	public void onTrainConfirm(TrainingConfig config)
	{
		Attribute att = getAttribute(config);
		// consumeGold fails without charging when the player is short, so nothing else changes.
		if (!PlayerInterface.instance.currentActor.inventory.consumeGold(getPrice((int)att.getBaseValue())))
		{
			MyGameMgr.getInstance().showMessage("Not enough gold");
			return;
		}
		att.modifyBase(1f);
		refreshContents();
		MyGameMgr.getInstance().showMessage("You trained " + Attribute.attInfo[config.attId].name + " to " + (int)att.getBaseValue() + ".");
	}

	//==============================================================================
	public override void onEvent(SimpleGUIElement elem)
	{
		if (elem.elemData1 == DialogOption.CMD_TRAIN_CONFIRM)
		{
			onTrainConfirm((TrainingConfig)elem.getDataObject());
		}
		else if (elem.elemData1 == "Done")
		{
			SimpleGUI.instance.hideElementsWithTag(MyGameMgr.TAG_GUI_TRAINING);
		}
	}
}
