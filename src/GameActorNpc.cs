/*
 * Sets up, runs, saves and removes a non-player actor. At init level zero it reads its definition,
 * rolls a level, fills attributes, health, mana, gold and loot, equips a weapon and joins the
 * static list of NPCs. At level three it reloads saved state, which instead destroys an NPC
 * already cleared as a corpse. On death it grants XP, faction changes, achievements and quest
 * progress only for a death in play, not for one replayed from a save. storeData,
 * notifyStartDeadRemove and onSceneChange all write the shared data table, and its dead and
 * dead-removed flags and persistent setting steer later restores.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameActorNpc : GameActor 
{	
	/// <summary>
	/// An NPC joins this list in onGameInit and leaves it in OnDestroy, onRemove, removeFromWorld
	/// or restoreData.
	/// </summary>
	public static List<GameActorNpc> listAllNpc = new List<GameActorNpc>();
    public static string RESOURCE_BASE = "Npc/";

    public string npcId = string.Empty;
	public string merchantLootDefId = string.Empty;
    public bool isGlobalNpc{get;set;}
	public FactionMgr.FactionId[] opposingFactions;
	public bool merchantBuyStolenItems = false;
	protected string savedPrefabName;
	
	protected NpcDef def;
	protected KGFMapIcon icon;

    void Awake()
    {
        myTransform = transform;
		if(GameMgr.instance==null) return;
        controller = (CharacterController)gameObject.GetComponent(typeof(CharacterController));

        GameMgr.registerGameBehaviour(this, 0.25f);
        updateFrame = true;

        if(this.GetComponent<AudioSource>()==null){
            gameObject.AddComponent<AudioSource>();
        }
        this.GetComponent<AudioSource>().rolloffMode = AudioRolloffMode.Linear;
        this.GetComponent<AudioSource>().playOnAwake = false;
        maxAttackRange = 2.5f;
        stateMgr = this.GetComponent<ActorStateMgr>();

        icon = gameObject.AddComponent<KGFMapIcon>();
        icon.itsDataMapIcon.itsCategory = "npc";                
        icon.itsDataMapIcon.itsRotate = true;       
        icon.SetTextureIcon(MyGameMgr.getInstance().iconTexNpc);
        icon.SetColor(Color.red);
        icon.itsDataMapIcon.itsIconScale = 0.06f;
	}
	
	public string getUniqueNpcId(){
		return "NPC_"+npcId;
	}

	public string createRandomID(){
		return gameObject.name+"_"+GetType()+"_"+Guid.NewGuid().ToString();
	}

	public string getSavedPrefabName(){
		return savedPrefabName;
	}

    public override void onGameInit(InitLevel initLevel)
    {
        if (initLevel == InitLevel.ZERO)
        {
			myTransform.parent = null;
            inventory.addListener(this);
            modelId = defaultModelId;
			def = NpcDefMgr.getNpcDef(npcId);

			if(def != null){
				savedPrefabName = gameObject.name;
				gameObject.name = def.name;
                // Range's int upper bound is exclusive, hence the +1 so maxLevel itself can be
                // rolled.
                level = UnityEngine.Random.Range(def.minLevel, def.maxLevel+1);

				int playerLevel = PlayerInterface.instance.currentActor.level-2;//assume this npc will be weaker or equal
				if(playerLevel< 1) playerLevel = 1;

				if(def.minLevel < 4){
					def.autoLevelFactor = 0;
				}

                // Pulls the rolled level toward the player's level minus two by autoLevelFactor,
                // then truncates: rolled 6, player 12 and factor 0.5 give 6+(int)(0.5*4)=8. A
                // factor of zero, forced above when minLevel is under 4, keeps the roll unchanged.
                level += (int)((def.autoLevelFactor)* (playerLevel-level));
			}else{
				print("*******Error: Cannot find Npc defintion: "+npcId+", objectName: "+gameObject.name);
			}

			// Zeroes every attribute first, so none keeps a value from before init.
			for(Attribute.AttributeId i = Attribute.AttributeId.STRENGTH; i <= Attribute.AttributeId.LAST; ++i){
				attMgr.setAttribute(i, 0);
			}

			for(Attribute.AttributeId i = Attribute.AttributeId.STRENGTH; i <= Attribute.AttributeId.SPELL_POWER; ++i){
				// Uses integer division, so level 8 gives 12 for each of these attributes.
				attMgr.setAttribute(i, 10+level/4);
			}			

			attMgr.setAttribute(Attribute.AttributeId.NATURAL_ARMOR, 3*level);

			// Definition entries run last, so they override the level-based defaults above.
			if(def != null)
			foreach(AttConfig ac in def.listAttConfig){
				attMgr.setAttribute(ac.attId, ac.val);
			}

            // Health and mana start full, at the maxima computed from the attributes just set.
            currentHealth = getMaxHealth();
            setCurrentHealth(currentHealth);

            currentMana = getMaxMana();
            setCurrentMana(currentMana);
			
			LootDef ld = getNpcDef() != null ? LootDefMgr.getLootDef(getNpcDef().lootId) : null;

            if (ld != null)
            {
				inventory.setGold(ld.generateGold());

				List<string> liid = ld.generateLootItemDefs();
                foreach(string id in liid){
					ItemDef itemDef = ItemDefMgr.getItemDef(id);
                    inventory.addItemInstance(itemDef);
                }
            }

			// Armed from its loot: a ranged weapon when it carries one, else its melee gear.
			if(inventory.hasRangedWeapon()){
				equipRanged();
			}else{
				equipMelee();
			}

            attMgr.addModifier(talentMgr);
            attMgr.addModifier(gameEffectMgr);
			speedFactor = 1;

			if(icon != null){
				// The map icon colour follows faction: red if hostile to the player, else green.
				if(FactionMgr.instance.isFactionHostile(this.primaryFaction, FactionMgr.FactionId.PLAYER)){
					icon.SetColor(Color.red);
				}else{
					icon.SetColor(Color.green);
				}
			}

			listAllNpc.Add(this);

        }else if(initLevel == InitLevel.THREE){
            restoreData();
        }
    }

    public override void onFrame()
    {
		// Combat readiness needs a weapon. With no target, the NPC stays ready only within 3
		// seconds of its last attack.
		if(!hasWeaponEquipped()){
			isCombatReady = false;			
        }else
		{		
			if(actorTarget == null){
				if(getTimeSinceLastAttack() > 3){
					isCombatReady = false;
				}else{
					isCombatReady = true;
				}
			}else{
				isCombatReady = true;
			}
			
		}		

		gameEffectMgr.onFrame();	
	}

    public override void onDeath(GameActor actorThatKilledMe)
    {	
		
		bool isGameplayDeath = false;
		// storeData writes PROP_DEAD for an actor dead at save time, so a set flag means this
		// death is being replayed on restore, not earned in play.
		if(!getDataTable().getBool(PROP_DEAD, false)){
			isGameplayDeath = true;			
        }

		print("is gameplay death: "+isGameplayDeath);
		if(!isGameplayDeath){
			// Plays Dead at normalized time 1, the clip's end, skipping sound and all rewards.
			gameModel.animator.Play("Dead", 0, 1);
		}else
		{

			gameModel.animatorGameModel.resetAnimationState();
			gameModel.playSound(SoundPoolCombatSource.EventId.DIE);

			// Rewards need player damage, and a pet gives no XP and calls no help.
			if(playerDamageTotal > 0){


				if(this.tag != MyGameMgr.TAG_PET){
					int xpVal = MyGameMgr.calcXpNpcKill(PlayerInterface.instance.currentActor.level, level);
					PlayerInterface.instance.currentActor.addXP(xpVal);
					LogMgr.log(MyGameMgr.LOG_COMBAT, gameObject.name+" died, hits to kill: "+ listTimeHit.Count);
					this.stateMgr.callForHelp();
				}

				PlayerDataMgr.instance.achievementMgr.onNpcKilled(npcId);
				
				// Dealing at least half the NPC's max health sets the player's rating with its
				// faction to -100. Each opposing faction then gains 1, with a message when the
				// rating lands on a multiple of 5.
				if(playerDamageTotal >= getMaxHealth()*.5f && primaryFaction != FactionMgr.FactionId.PLAYER){			
					FactionMgr.instance.setFactionRating(FactionMgr.FactionId.PLAYER, primaryFaction, -100);
					
					if(opposingFactions != null){
						for(int i=0; i<opposingFactions.Length; ++i){

							FactionMgr.instance.modifyFactionRating(opposingFactions[i], FactionMgr.FactionId.PLAYER, 1);

							if(Util.isValid(FactionMgr.getFactionDesc(opposingFactions[i]))){
								if(FactionMgr.instance.getFactionRating(FactionMgr.FactionId.PLAYER, opposingFactions[i])%5==0){
									GameEventLog.instance.onGameEvent("Your faction with "+FactionMgr.getFactionDesc(opposingFactions[i])+" has improved.");
								}
							}
						}
					}
				}
			}			

			// The kill achievement and quest update run for every gameplay death, even without
			// player damage.
			PlayerDataMgr.instance.achievementMgr.incrementAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.KILL, npcId));
			PlayerDataMgr.instance.questMgr.onNpcKilled(npcId);			
		}
		

        GameUtil.disableAllParticleEffects(gameModel.gameObject);

        // Both kinds of death end on the dead layer with the state manager readied for DEAD.
        gameObject.layer = MyGameMgr.LAYER_DEAD;
        ActorStateMgr stateMgr = GetComponent<ActorStateMgr>();
        if (stateMgr != null)
        {
            stateMgr.readyState(ActorState.StateId.DEAD);
        }
    }
	
	void OnEnable(){
		
	}
	
	void OnDestroy(){
		listAllNpc.Remove(this);
		GameMgr.unregisterGameBehaviour(this);
	}

    public override void onSceneChange()
    {
		// Unique or global NPCs keep their data table across scenes, and all others drop it.
		if(getNpcDef().isUnique){
			getDataTable().persistent = true;
		}else if(isGlobalNpc){
			getDataTable().persistent = true;
		}else{
			getDataTable().persistent = false;
		}

        inventory.clear();
        gameModel.removeModelCustomizations();
    }

	/// <summary>
	/// Removes the NPC at once: its table stops persisting, the object is destroyed now, and shadow
	/// casters are refreshed.
	/// </summary>
	public void onRemove(){
		getDataTable().persistent = false;		
		inventory.clear();
		gameModel.removeModelCustomizations();
		listAllNpc.Remove(this);
		GameMgr.unregisterGameBehaviour(this);
		Destroy(gameObject);

        if(ShadowMgr.instance != null){
            ShadowMgr.instance.updateShadowCasters();
        }

	}

    public NpcDef getNpcDef(){
        return def;
    }    

	public bool isMerchant()
    {
		if(Util.isValid(merchantLootDefId)) return true;
		return false;
	}

	public bool isTrainer()
    {
		if(getNpcDef().listTrainingConfig.Count > 0) return true;
		return false;
	}

	/// <summary>
	/// Starts clearing a corpse. It drops the player's target if it points here and empties the
	/// inventory. It then leaves only PROP_DEAD_REMOVED in the table, so restoreData destroys the
	/// NPC on return.
	/// </summary>
	public override void notifyStartDeadRemove()
    {
		if(PlayerInterface.instance.currentActor.actorTarget == this){
			PlayerInterface.instance.currentActor.actorTarget = null;
		}

		inventory.clear();
		gameModel.removeModelCustomizations();
		
		DataTable dataTable = getDataTable();
		if(dataTable == null){
			LogMgr.log(MyGameMgr.LOG_DATA, "data table is null for game object: "+gameObject.name);
			return;
		}
		// Runs only when the table exists; the check above logs and returns.
		dataTable.clear();
		dataTable.setBool(GameActor.PROP_DEAD_REMOVED, true);
		
		if(getNpcDef().isUnique){
			dataTable.persistent = true;
		}else if(isGlobalNpc){
			dataTable.persistent = true;
		}else{
			dataTable.persistent = false;
		}
	}

	public override void notifyFinishDeadRemove()
    {
		removeFromWorld();
	}

	public void preRemoveFromWorld()
    {
		if(PlayerInterface.instance.currentActor.actorTarget == this){
			PlayerInterface.instance.currentActor.actorTarget = null;
		}
		inventory.clear();
		gameModel.removeModelCustomizations();
	}

	public void removeFromWorld()
    {
		if(PlayerInterface.instance.currentActor.actorTarget == this){
			PlayerInterface.instance.currentActor.actorTarget = null;
		}
		listAllNpc.Remove(this);
		// The object is destroyed after a one-second delay.
		Destroy(gameObject, 1.0f);
	}

    public void restoreData()
    {
		if(!hasDataTable()) return;		
		print("Npc restore data: "+ID);

		DataTable dataTable = getDataTable();		
		// A corpse already cleared is destroyed at once instead of restored.
		if(dataTable.getBool(PROP_DEAD_REMOVED))
        {
			inventory.clear();
			listAllNpc.Remove(this);
			Destroy(gameObject);
			return;
		}
		
        level = dataTable.getInt(PROP_LEVEL);        
        myTransform.position = dataTable.getVector3(PROP_POSITION);
        // Only yaw is saved, so pitch and roll come back as zero.
        myTransform.rotation = Quaternion.Euler(0, dataTable.getFloat(PROP_FACING), 0);
        inventory.loadData(dataTable);
        attMgr.loadData(dataTable);
		gameEffectMgr.restoreData(dataTable);
        setCurrentHealth(dataTable.getInt(PROP_CURRENT_HEALTH));
        setCurrentMana(dataTable.getInt(PROP_CURRENT_MANA));
		gameModel.restoreCustomizationData(dataTable);
    }

    public override void onGameSave()
    {
		storeData();
	}

    public void storeData()
    {
		DataTable dataTable = getDataTable();
		if(dataTable == null)return;

		// Keeps a full save from overwriting the dead-removed marker.
		if(dataTable.getBool(PROP_DEAD_REMOVED))return;

		
        dataTable.clear();
        dataTable.setInt(PROP_LEVEL, level);
        dataTable.setInt(PROP_CURRENT_HEALTH, currentHealth);
        dataTable.setInt(PROP_CURRENT_MANA, currentMana);
        dataTable.setVector3(PROP_POSITION, myTransform.position);
        dataTable.setFloat(PROP_FACING, myTransform.eulerAngles.y);
		inventory.saveData(dataTable);
        attributeMgr.saveData(dataTable);
		gameEffectMgr.saveData(dataTable);
		// onDeath reads this flag back to tell a restored death from one in play.
		if(isDead){
			getDataTable().setBool(PROP_DEAD, true);
		}
		gameModel.storeCustomizationData(dataTable);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawRay(transform.position + Vector3.up, transform.forward);
        Gizmos.DrawCube(transform.position, Vector3.one);
    }
}
