/*
 * NPC definition data: level range, loot id, training offers, starting attribute values, candidate
 * dialogs and quests the NPC hands out automatically. TrainingConfig, AttConfig and DialogConfig
 * are small holders stored in NpcDef's lists, and getCurrentDialogId picks a dialog by checking
 * conditions.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrainingConfig {
	public Attribute.AttributeId attId;
	public int minSkillTrain;
	public int maxSkillTrain;

	public TrainingConfig( Attribute.AttributeId attId, int min, int max ) {
		this.attId = attId;
		minSkillTrain = min;
		maxSkillTrain = max;
	}
}

public class AttConfig {
	public Attribute.AttributeId attId;
	public int val;

	public AttConfig( Attribute.AttributeId attId, int val ) {
		this.attId = attId;
		this.val = val;
	}
}

/// <summary>
/// Inherits condition checking from ConditionalDataDef, which getCurrentDialogId uses to choose
/// among an NPC's dialogs.
/// </summary>
public class DialogConfig : ConditionalDataDef {
	public string dialogId;

	public DialogConfig( string dialogId ) {
		this.dialogId = dialogId;
	}
}

public class NpcDef : DataDef {
	public string id;
	public string name;
	public int minLevel;
	public int maxLevel;
	public bool isUnique;
	public float autoLevelFactor;
	public string lootId;

	public List<TrainingConfig> listTrainingConfig = new List<TrainingConfig>();
	public List<DialogConfig> listDialogConfig = new List<DialogConfig>();
	public List<AttConfig> listAttConfig = new List<AttConfig>();
	public List<string> listAutoQuest = new List<string>();

	public NpcDef( string id, string name ) {
		this.id = id;
		this.name = name;
	}

	public void addTrainingConfig( TrainingConfig trainingConfig ) {
		listTrainingConfig.Add( trainingConfig );
	}

	public void addAttConfig( AttConfig attConfig ) {
		listAttConfig.Add( attConfig );
	}

	public void addDialogConfig( DialogConfig dialogConfig ) {
		listDialogConfig.Add( dialogConfig );
	}

	public void addAutoQuest( string questId ) {
		listAutoQuest.Add( questId );
	}

	// first dialog whose conditions are met
	public string getCurrentDialogId() {
		// List order is priority: the first config whose conditions pass wins, so add more
		// specific dialogs first; null when none pass.
		foreach( DialogConfig config in listDialogConfig ) {
			if( config.isConditionsMet() ) {
				return config.dialogId;
			}
		}
		return null;
	}
}
