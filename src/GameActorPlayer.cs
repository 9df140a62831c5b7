/*
 * Runs the player actor. After each level load it restores state, and it tracks combat readiness
 * from nearby enemies. Game ticks regenerate health and mana, and each frame handles movement and
 * underwater breath. It also saves and loads its data table. Readiness set by the enemy scan in
 * onUpdate is then cleared, in order, by the weapon, combat-timer, swimming, riding and death
 * checks. A vehicle ID written by onGameSave is read back after a level load to remount the
 * player.
 */
using UnityEngine;

public class GameActorPlayer : GameActor 
{
	public static float timeLevelLoaded = 0;
    public float timeGuiReady ;		

    protected float timeNextBreath = 0;
    
    void Awake()
    {
        myTransform = transform;
        controller = (CharacterController)gameObject.GetComponent(typeof(CharacterController));

        GameMgr.registerGameBehaviour(this, 0.1f);
        updateFrame = true;
    }

    /// <summary>
    /// A fixed ID, so the player's data table is found under the same key in every scene.
    /// </summary>
    public override string generateID()
    {
        return "Player";
    }
		
	/// <summary>
	/// Unity calls this after each scene load. Movement, combat history, target and water state
	/// belong to the old scene, so they are reset.
	/// </summary>
	void OnLevelWasLoaded()
    {
		timeLevelLoaded = Time.realtimeSinceStartup;
        moveY = 0;
        moveDir = Vector3.zero;//clear this to prevent jitter when switching maps
        timeLastGrounded = Time.time;
		listTimeAttack.Clear();
		listTimeHit.Clear();
		listTimeInterrupt.Clear();
		listTimeBlock.Clear();
		listTimeParry.Clear();
		listTimeCriticalHit.Clear();
		actorTarget = null;
		isSwimming = false;
		isUnderwater = false;
		waterEffect = null;
		
		print("OnEnable GameActorPlayer, currentScene "+PlayerDataMgr.instance.currentScene+" loaded: "+Application.loadedLevelName+" globalState: "+MyGameMgr.globalState);
		if(MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY){			
			GuiFadeMgr.instance.fadeIn(.3f, 1f, gameObject);			
			timeGuiReady = Time.time+1;			
			SimpleGUI.instance.showElementsWithTag(MyGameMgr.TAG_GUI_GAME);
			PlayerInterface.instance.actionWheel.setAlpha(1);

			DataTable dataTable = getDataTable();
			// This key exists only if onGameSave ran while riding. The cast treats the persistent
			// object found under that ID as a Vehicle.
			if(dataTable.hasKey(PROP_VEHICLE_ID)){
				string vehicleId = dataTable.getString(PROP_VEHICLE_ID);
				GameBehaviourPersistent gbp = GameMgr.findPersistentById(vehicleId);
				if(gbp != null){
					Vehicle vehicle = (Vehicle)gbp;
					setVehicle(vehicle);
				}
			}

			//link between maps
			if(GameConfig.linkToTarget){
				// Moves the player onto a named object in the new scene and resets the camera. The
				// link is then cleared, so it applies once.
				print("linking to target: "+GameConfig.linkTargetName);
				GameObject linkTarget = GameObject.Find(GameConfig.linkTargetName);
				
				if(linkTarget != null){
					myTransform.position = linkTarget.transform.position;
					myTransform.rotation = linkTarget.transform.rotation;
					CameraMgr.instance.cameraMode.onReset();
					print("setting player position to target: "+linkTarget.name);	
				}else{
					print("could not find link target: "+GameConfig.linkTargetName);	
				}

				GameConfig.clearLinkTarget();
			}
		}
	}

	public void onFadeInComplete(){
		Debug.Log("FadeIN Complete");
		GuiFadeMgr.instance.disableGuiTextureCam();
	}

    public override void onGameInit(InitLevel initLevel)
    {
        if (initLevel == InitLevel.ZERO)
        {
            inventory.addListener(this);
            modelId = defaultModelId;
            attMgr.addModifier(inventory);
            attMgr.addModifier(talentMgr);
            attMgr.addModifier(gameEffectMgr);
        }else if(initLevel == InitLevel.THREE){
            // Keeps the player object alive when later scenes load.
            GameObject.DontDestroyOnLoad(gameObject);//keep seperate scenes, such as terrains working together
        }
    }

	public override void onUpdate(){
		
		bool needsCombatReady = false;
		// Any enemy within 20 units on the actor layer makes the player combat ready and extends
		// combat to 7 seconds from now.
		Collider[] colliders = Physics.OverlapSphere(myTransform.position, 20, MyGameMgr.layerMaskActor);

		for(int i=0; i < colliders.Length; ++i){
			GameActor actor = colliders[i].GetComponent<GameActor>();
						
			if(isEnemy(actor)){						
				needsCombatReady = true;
				isCombatReady = true;
				timeInCombat = Time.time + 7.0f;
			}
		}			

		// These checks run after the scan, so having no weapon, an expired combat timer, swimming,
		// riding or death clear readiness even with an enemy near.
		if(!hasWeaponEquipped()){
			isCombatReady = false;			
		}else if(Time.time >= timeInCombat){
			isCombatReady = false;
		}else if(isSwimming || isRiding || isDead){
			isCombatReady = false;
		}

		foreach(ActorListener al in listeners){
			al.onActorUpdate(this);
		}
	}

    public override void onGameTick()
    {    
		if(isDead)return;

		gameEffectMgr.onGameTick();
		inventory.checkForExpiredEnchantments();

        // Out of combat, regen is 0.04 mana and 0.03 health per tick. In combat, both drop to
        // 0.01.
        if (!isInCombat())
        {
            regenMana(0.04f);
            regenHealth(0.03f);
			
			MusicMgr.instance.stopCombatMusic();
        }
        else
        {
			regenMana(0.01f);
			regenHealth(0.01f);
			
			if(!hasFishingPoleEquipped()){
				MusicMgr.instance.playCombatMusic();
			}
        }

		// On every 30th tick, unless waiting, each of the three law factions recovers.
		if(MyGameMgr.gameTick%30 == 0){
			if(!MyGameMgr.isWaiting){
				repairFaction(FactionMgr.FactionId.TARYN_RIDGE_LAW);
				repairFaction(FactionMgr.FactionId.CALLAHEIM_LAW);
				repairFaction(FactionMgr.FactionId.ELVEN_LAW);
			}
		}
    }

	protected void repairFaction(FactionMgr.FactionId factionId){
		// Raises the rating by 10 while hostile. The message shows only on the tick that turns the
		// faction non-hostile.
		if(FactionMgr.instance.isFactionHostile(primaryFaction, factionId)){
			FactionMgr.instance.modifyFactionRating(primaryFaction, factionId, 10);
			if(!FactionMgr.instance.isFactionHostile(primaryFaction, factionId)){
				GameEventLog.instance.onGameEvent("Your faction with "+FactionMgr.getFactionDesc(factionId)+" has improved.");
			}
		} 
	}

    public override void onFrame()
    {
		//update listeners
		foreach(ActorListener al in listeners){
			al.onActorFrame(this);
		}
        
		doMovement();

		// Underwater, breath drops by 2 each second. Leaving the water refills it to 100.
		if(isSwimming && isUnderwater){
			if(Time.time > timeNextBreath)
            {
				timeNextBreath = Time.time + 1;//1 second
				applyBreathChange(-2);
			}
		}else{
			breath = 100;
		}

		gameEffectMgr.onFrame();
    }

    public override void onDeath(GameActor actorThatKilledMe)
    {						
		isSneaking = false;
		isSwimming = false;
		isUnderwater = false;
		isClimbing = false;
		// Riding ends before listeners hear of the death.
		if(isRiding){
			dismount(true);
		}
		actorTarget = null;

		SoundPoolMgr.instance.getSoundPoolCombatSource(gameModel.combatSourcePoolId).playPoolClip(gameObject, SoundPoolCombatSource.EventId.DIE);
		gameModel.animatorGameModel.resetAnimationState();	
		
		//propagate to listeners
		foreach(ActorListener al in listeners){
			al.onDeath(this);
		}
    }
		
	public override void onSceneChange(){		
		isSwimming = false;
		isUnderwater = false;
		waterEffect = null;		
	}
	
    public override void onGameLoad()
    {
		if(isRiding)dismount(true);
		isSwimming = false;
		isUnderwater = false;
		isSneaking = false;
		LogMgr.log(LogMgr.LogLevel.RELEASE, MyGameMgr.LOG_DATA, "player onGameLoad");
		DataTable dataTable = getDataTable();

		myTransform.position = dataTable.getVector3(PROP_POSITION);
		myTransform.rotation = Quaternion.Euler(0, dataTable.getFloat(PROP_FACING), 0);

        // Defaults of level 1 and XP 0 cover tables saved without these keys.
        level = dataTable.getInt(PROP_LEVEL, 1);
		xp = dataTable.getInt(PROP_XP, 0);
        inventory.loadData(dataTable);
        attMgr.loadData(dataTable);
        talentMgr.loadData(dataTable);
		gameEffectMgr.restoreData(dataTable);
		
        setCurrentHealth(dataTable.getInt(PROP_CURRENT_HEALTH));
        setCurrentMana(dataTable.getInt(PROP_CURRENT_MANA));
    }

    public override void onGameSave()
    {
		LogMgr.log(LogMgr.LogLevel.RELEASE, MyGameMgr.LOG_DATA, "player onGameSave");
		DataTable dataTable = getDataTable();
        // Clearing first drops stale keys, such as a vehicle ID saved while the player is no
        // longer riding.
        dataTable.clear();
        

		dataTable.setInt(PROP_CURRENT_HEALTH, currentHealth);
        dataTable.setInt(PROP_CURRENT_MANA, currentMana);
        dataTable.setInt(PROP_LEVEL, level);
		dataTable.setInt(PROP_XP, xp);
        dataTable.setVector3(PROP_POSITION, myTransform.position);
        dataTable.setFloat(PROP_FACING, myTransform.eulerAngles.y);
		inventory.saveData(dataTable);
        attributeMgr.saveData(dataTable);
        talentMgr.saveData(dataTable);
		gameEffectMgr.saveData(dataTable);

		if(isRiding){
			string vehicleId = vehicle.ID;
			dataTable.setString(PROP_VEHICLE_ID, vehicleId);
		}
    }
	
	protected void printStats(string s){
		print(s+": "+ myTransform.position+" : "+myTransform.rotation.eulerAngles.y);
	}

    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, 1.0f);
    }
}
