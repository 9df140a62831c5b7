using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerDataMgr : GameBehaviourPersistent 
{			
	// instance
	public static PlayerDataMgr instance;
	
	// static data keys
	public static string DATA_TABLE_NAME = "PlayerDataMgr";
	public static string PROP_PLAYER_NAME = "PlayerName";
	public static string PROP_CURRENT_SCENE = "CurrentScene";
	public static string PROP_IAP_CURRENCY = "IapCurrency";
	public static string PROP_DEFAULT_MODEL = "DefaultModel";
	public static string PROP_CURRENT_MODEL = "CurrentModel";
	public static string PROP_CLASS_ID = "ClassId";
	public static string PROP_TALENT_GROUPS = "TalentGroups";	
	public static string PROP_PORTRAIT = "PortraitPng";
	public static string PROP_SCREENSHOT = "ScreenPng";
	public static string PROP_MAP_SCENE = "MapScene";
	public static string PROP_MAP_POS = "MapPos";
	
	// the main PC character
	public GameActor mainActor;
	public string currentScene;
	public string mapScene = string.Empty;
	public Vector2 mapPos;
	
	// extended game managers
	public QuestMgr questMgr { get; set; }
	public AchievementMgr achievementMgr { get; set; }
	public RecipeMgr recipeMgr;
	
	// profile info data
	public Texture2D texPortraitImage;
	protected byte[] m_portraitImage;
	
	public byte[] portraitImageData
	{
		get { return m_portraitImage; }
		set { 	
			m_portraitImage = value;
			if( m_portraitImage != null ) {
				texPortraitImage.LoadImage( m_portraitImage );
			}
		}
	}
	
	// local data
	protected int iapCurrency;
	
	void Awake() {
		Application.targetFrameRate = 60;
		
		// The single instance is set in Awake so other objects can use it from their Start.
		PlayerDataMgr.instance = this;
		
		// resolve link to player
		mainActor = GameObject.FindGameObjectWithTag("Player").GetComponent<GameActor>();
		
		// resolve game extensions
		achievementMgr = GetComponent<AchievementMgr>();
		questMgr = GetComponent<QuestMgr>();
		recipeMgr = GetComponent<RecipeMgr>();
	}
	
	public override string generateID() {
		return PlayerDataMgr.DATA_TABLE_NAME;
	}
	
	void Start() {
		// The 0.1 is the order value passed to the game manager's registration.
		GameMgr.registerGameBehaviour(this, 0.1f);
	}
	
	void OnLevelWasLoaded() {
		print( "OnEnable GameActorPlayer, currentScene " + currentScene + " loaded: " + Application.loadedLevelName + " globalState: " + MyGameMgr.globalState );
		
		if( MyGameMgr.globalState == MyGameMgr.GlobalState.PLAY ) {
			// write player data to current data table established by MyGameMgr
			// must do this to preserve transient player data over level changes
			getDataTable().persistent = true;
			
			// link the player to the target if specified
			if( GameConfig.linkToTarget ) {
				print( "linking to target: " + GameConfig.linkTargetName );
				GameObject goTarget = GameObject.Find( GameConfig.linkTargetName );
				if( goTarget != null ) {
					// move player
					mainActor.myTransform.position = goTarget.transform.position;
					mainActor.myTransform.rotation = goTarget.transform.rotation;
					// The camera is reset after the player moves so it does not interpolate from
					// the old position.
					CameraMgr.instance.cameraMode.onReset();
					
					print( "setting player position to target: " + goTarget.name );
				}
				else {
					print( "could not find link target: " + GameConfig.linkTargetName );
				}
				// The link target is cleared whether or not it was found, so a missing target is
				// not retried on the next load.
				GameConfig.clearLinkTarget();
			}
			
		}
	}
	
	public override void onGameInit(GameBehaviour.InitLevel initLevel) {
	}
	
	public void setWorldLocation( string sceneName, Vector3 pos, float facing ) {
		currentScene = sceneName;
		mainActor.myTransform.position = pos;
		mainActor.myTransform.rotation = Quaternion.Euler( 0, facing, 0 );
		// The camera reset follows the move so the camera starts at the new location.
		CameraMgr.instance.cameraMode.onReset();
		
		// reset finger look if active
		if( SwipeLook.instance != null ) {
			SwipeLook.instance.clearLook();
		}
	}
	
	public void setWorldRotation( Quaternion qRot ) {
		
		mainActor.myTransform.rotation = qRot;
		
		// set up isGrounded so would not snap back to original state
		mainActor.timeLastGrounded = Time.time;
		mainActor.groundedLastFrame = true;
		
		// reset finger look if active
		if( SwipeLook.instance != null ) {
			SwipeLook.instance.clearLook();
		}
	}
	
	/* Called when a new game is begun. */
	public void initForNewGame() {
		
		instance.mainActor.defaultModelId = "humanMale";
		instance.mainActor.modelId = "humanMale";
				
		instance.mapScene = "aralon_continent";
		instance.mapPos = new Vector2( 0.09f, 0.69f );
		
		// Model and map start position are set for both branches before the debug or normal setup
		// runs.
		if( GameConfig.enableDebug ) {
			initForNewDebugGame();
		}
		else {
			initForNewNormalGame();
		}
	}
	
	/* Called for new games if enableDebug is false. */
	public void initForNewNormalGame() {
		
		mainActor.level = 1;
		mainActor.xp = 0;
		mainActor.talentMgr.talentPointsToSpend = 1;
		mainActor.attMgr.attributePointsToSpend = 0;
				
		iapCurrency = 0;

		// clear all core stats			
		for( Attribute.AttributeId id = Attribute.AttributeId.STRENGTH; id <= Attribute.AttributeId.MAX_ID; id++ ) {
			mainActor.attMgr.setAttribute( id, 0 );
		}
		
		// set default primary stats - temporary, should be read from GD
		for( Attribute.AttributeId id = Attribute.AttributeId.STRENGTH; id <= Attribute.AttributeId.INTELLIGENCE; id++ ) {
			mainActor.attMgr.setAttribute( id, 10 );
		}
		
		mainActor.attMgr.setAttribute( Attribute.AttributeId.COOKING,1 );
		mainActor.attMgr.setAttribute( Attribute.AttributeId.ALCHEMY,1 );
		
		// Health and mana are filled after attributes are set, because the maxima depend on them.
		mainActor.setCurrentHealth( mainActor.getMaxHealth() );
		mainActor.setCurrentMana( mainActor.getMaxMana() );
		
		// add the main quest
		questMgr.addQuest( "Q0_main" );
		
		// add a few learnable recipes
		List<RecipeDef> recipes = RecipeDefMgr.getAllRecipes();
		recipeMgr.addRecipe( "I239" ); // Simple Potion Mana
		recipeMgr.addRecipe( "I240" ); // Simple Potion Healing
		recipeMgr.addRecipe( "I249" ); // Minor Potion Mana
		recipeMgr.addRecipe( "I250" ); // Minor Potion Healing
		recipeMgr.addRecipe( "I740" ); // Simple Fighter Food
		recipeMgr.addRecipe( "I741" ); // Simple Mage Food
		
		
	}
	
	/** 
	 * Adds talent to the player's build and sets it to its lowest level. If maxLevels is specified, will
	 * train up to maxLevel and stop. If indexAutoLink is specified, the action button at that index will
	 * be linked to the ability.
	 */ 
	public void autoTrainTalent( string id, int maxLevels, int indexAutoLink ) {
		TalentDef talentDef = TalentDefMgr.getTalentDef( id );
		int levelsToTrain = maxLevels;
		// A maxLevels below 1 (the -1 passed by the debug setup) or above the talent's level count
		// trains every level; 0 also means all levels.
		if( levelsToTrain > talentDef.talentLevels.Count || maxLevels < 1 ) {
			levelsToTrain = talentDef.talentLevels.Count;
		}
		
		for( int i=0; i < levelsToTrain; i++ ) {
			PlayerInterface.instance.currentActor.talentMgr.increaseTalentRank( talentDef.id );
		}
		if( indexAutoLink > -1 ) {
			// The index must be within the action wheel's button list.
			SimpleGUIElement element = PlayerInterface.instance.actionWheel.actionButtons[indexAutoLink] as SimpleGUIElement;
			PlayerInterface.instance.actionWheel.configureElement( element, PlayerInterface.PlayerCommand.Ability, talentDef.id );
		}
		
	}
	
	protected void autoLinkItem( string id, int indexAutoLink ) {
		ItemInstance item = mainActor.inventory.findItembyId( id );
		// The item is only added when the player does not already hold one, so repeated calls do
		// not duplicate it.
		if( item == null ) {
			mainActor.inventory.addItemInstance( ItemDefMgr.getItemDef( id ) );
		}
		if( indexAutoLink > -1 ) {
			SimpleGUIElement element = PlayerInterface.instance.actionWheel.actionButtons[indexAutoLink] as SimpleGUIElement;
			PlayerInterface.instance.actionWheel.configureElement( element, PlayerInterface.PlayerCommand.Item, id );
		}
	}
	
	public void initForNewDebugGame() {
		mainActor.level = GameConfig.DEBUG_GAME_START_LEVEL;
		
		// initialize XP so level matches
		mainActor.xp = MyGameMgr.getXpForLevel( mainActor.level );
		
		// IAP currency
		iapCurrency = 10000;
						
		mainActor.classId = GameConfig.DEBUG_GAME_CLASS_ID;
		mainActor.defaultModelId = GameConfig.DEBUG_GAME_MODEL_NAME;
		mainActor.modelId = GameConfig.DEBUG_GAME_MODEL_NAME;

		// add class-specific TalentGroups
		mainActor.listTalentGroupIds.Clear();
		// Talent groups are rebuilt from the class definition plus a "Debug" group, replacing any
		// earlier list.
		mainActor.listTalentGroupIds.AddRange( ClassDefMgr.getCharClassDef( mainActor.classId ).abilityGroups );
		mainActor.listTalentGroupIds.Add( "Debug" );
		
		// auto train Warrior talents
		if( mainActor.classId == "Warrior" ) {
			autoTrainTalent( "power_attack", -1 , 0);
			autoTrainTalent( "parry", -1 , -1);
			autoTrainTalent( "riposte", -1 , 1);
			autoTrainTalent( "pommel_strike", -1, 2 );
		}


		// clear all core stats			
		for( Attribute.AttributeId id = Attribute.AttributeId.STRENGTH; id <= Attribute.AttributeId.MAX_ID; id++ ) {
			mainActor.attMgr.setAttribute( id, 0 );
		}
		
		// set default primary stats - temporary, should be read from GD
		for( Attribute.AttributeId id = Attribute.AttributeId.STRENGTH; id <= Attribute.AttributeId.INTELLIGENCE; id++ ) {
			// Primary stats grow one point per two levels above the first, using integer division:
			// level 1 gives 10, level 9 gives 14, level 10 gives 14.
			mainActor.attMgr.setAttribute( id, 10 + (mainActor.level-1) / 2 );
		}
		
		mainActor.attMgr.setAttribute( Attribute.AttributeId.COOKING,1 );
		mainActor.attMgr.setAttribute( Attribute.AttributeId.ALCHEMY,1 );
		
		mainActor.attMgr.attributePointsToSpend = 30;
		mainActor.talentMgr.talentPointsToSpend = 50;
		mainActor.setCurrentHealth( mainActor.getMaxHealth() );
		mainActor.setCurrentMana( mainActor.getMaxMana() );
		
		mainActor.inventory.setGold( 5000 );
		mainActor.inventory.addItemInstance( ItemDefMgr.getItemDef("I145") ); // TNT
		// Each equip looks up the instance just added by id, so the item must be added first.
		mainActor.equipItem( mainActor.inventory.findItembyId( "I145" ) );
		mainActor.inventory.addItemInstance( ItemDefMgr.getItemDef("I218") ); // Potion Mana
		mainActor.inventory.addItemInstance( ItemDefMgr.getItemDef("I344") ); // Food Magic
		mainActor.inventory.addItemInstance( ItemDefMgr.getItemDef("I179") ); // Iron Lense
		mainActor.inventory.addItemInstance( ItemDefMgr.getItemDef("I204") ); // Hair Rope
		mainActor.inventory.addItemInstance( ItemDefMgr.getItemDef("I152") ); // Steel Ore
		
		mainActor.inventory.addItemInstance( ItemDefMgr.getItemDef("I705") );  // Small Mithril Hammer
		mainActor.inventory.addItemInstance( ItemDefMgr.getItemDef("I529") );  // Cut Iron
		
		for( int i=0; i< 10; i++ ) {
			mainActor.inventory.addItemInstance( ItemDefMgr.getItemDef("I0_minor_healin") );
		}
		
		// secondary mage data
		mainActor.inventory.addItemInstance( ItemDefMgr.getItemDef("I706") ); // Oak Wand
		mainActor.equipItem( mainActor.inventory.findItembyId( "I706" ) );
		
		// for cooking and Alchemy 
		mainActor.inventory.addItemInstance( ItemDefMgr.getItemDef("I163") ); // Iron Pot
		mainActor.equipItem( mainActor.inventory.findItembyId( "I163" ) );
		// This overrides the ALCHEMY value of 1 set just above.
		mainActor.attMgr.setAttribute( Attribute.AttributeId.ALCHEMY, 20 ); // Master Alchemist
		for( int i=0; i< 10; i++ ) {
			mainActor.inventory.addItemInstance( ItemDefMgr.getItemDef("I17_willow_leaf") );
			mainActor.inventory.addItemInstance( ItemDefMgr.getItemDef("I274") ); // beef
		}
		
		// equip as appropriate
		List<string> listLoot = new List<string>();
		// Loot tier rises every 8 levels and is capped at 5: level 1 gives tier 1, level 16 gives
		// tier 3, level 40 and above give tier 5.
		int suffix = 1 + mainActor.level / 8;
		if( suffix > 5 ) {
			suffix = 5;
		}
		string sSuff = suffix.ToString();
		if( mainActor.classId == "Mage" ) {
			for( int i=0; i< 20; i++ ) {
				listLoot.Add( "NpcCaster" + sSuff );
			}
		}
		else if( mainActor.classId == "Rogue" ) {
			for( int i=0; i< 20; i++ ) {
				listLoot.Add( "NpcRogue" + sSuff );
			}
		}
		else {			
			for( int i=0; i< 20; i++ ) {
				listLoot.Add( "NpcWarrior" + sSuff );
			}
		}
		foreach( string lootRef in listLoot ) {
			LootDef loot = LootDefMgr.getLootDef( lootRef );
			List<string> itemDefIds = loot.generateDebugLootItemDefs();
			foreach( string itemDefId in itemDefIds ) {
				ItemDef newItemDef = ItemDefMgr.getItemDef( itemDefId );
				// if it can be equipped, equip it if the slot is empty
				if( newItemDef.slot != Inventory.EquipSlot.NONE ) {
					// An item is only added and equipped when its slot is still empty, so the
					// first generated item per slot wins and later ones are discarded, not kept in
					// the inventory.
					if( mainActor.inventory.getEquippedItem( newItemDef.slot ) == null ) {
						ItemInstance itemInst = mainActor.inventory.addItemInstance( newItemDef );
						mainActor.equipItem( itemInst );
					}
				}
			}
		}
		
		// cooking and alchemy recipes
		List<RecipeDef> recipes = RecipeDefMgr.getAllRecipes();
		// Debug games learn every cooking and alchemy recipe; other recipe attributes are skipped.
		foreach( RecipeDef recipe in recipes ) {
			if( recipe.attId == Attribute.AttributeId.COOKING ) {
				recipeMgr.addRecipe( recipe.itemId );
			}
			else if( recipe.attId == Attribute.AttributeId.ALCHEMY ) {
				recipeMgr.addRecipe( recipe.itemId );
			}
		}
		
	}

	public int getIapCurrency() {
		return iapCurrency;
	}
	
	/** amount may be negative(to debit) or positive(to credit) */
	public void modifyIapCurrency( int amount ) {
		// No bounds are applied, so the balance can go below zero if callers debit without
		// checking hasIapCurrency.
		iapCurrency += amount;
	}
	
	/** return true if includes,false if not */
	public bool hasIapCurrency( int amount ) {
		// An amount of zero or less is always satisfied.
		if( iapCurrency >= amount ) {
			return true;
		}
		return false;
	}
	
	/** start pickpocketing the target actor */
	public void startPickpocket( GameActor actorTarget ) {
		
		
		// The game is paused before the loot window is configured and shown.
		MyGameMgr.getInstance().pauseGame();
		GuiInventoryLoot.instanceLoot.setInventory( actorTarget.inventory );
		GuiInventoryLoot.instanceLoot.setFilterCategory( 2 ); // 2 is loot
		// The true flag marks this window as a pickpocket.
		GuiInventoryLoot.instanceLoot.configure( actorTarget.name + " [Pickpocket]", actorTarget, true );
		SimpleGUI.instance.showOnlyElementsWithTag( MyGameMgr.TAG_GUI_LOOT );
			
	}
	
	/** Reset game state without saving anything to the data store. */
	public void clearGameState() {
		// call clears on components
		MyGameMgr.gameTick = 0;
		
		// Effects are cleared before the managers they may touch are reset.
		mainActor.gameEffectMgr.clearAll();
		
		questMgr.clear();
		achievementMgr.clear();
		mainActor.talentMgr.clear();
		recipeMgr.clear();
		FactionMgr.instance.reset();
		
		PlayerInterface.instance.actionWheel.clear();
		
		mainActor.listTalentGroupIds.Clear();
		
		
		mainActor.inventory.clear();
		// The currency is reset in memory only; the stored table is unchanged until the next save.
		iapCurrency = 0;
		
		mainActor.name = "PlayerName";
	}
	
	/** Loads the data from the data table when a Load Game is started. */
	public override void onGameLoad() {
		LogMgr.log( LogMgr.LogLevel.RELEASE, MyGameMgr.LOG_DATA, "player onGameLoad" );
		
		DataTable data = getDataTable();
		
		mainActor.name = data.getString( PROP_PLAYER_NAME, "Player" );
		mainActor.defaultModelId = data.getString( PROP_DEFAULT_MODEL );
		mainActor.modelId = data.getString( PROP_CURRENT_MODEL );
		// Setting the property also decodes the bytes into texPortraitImage, which must already
		// exist when the data is not null.
		portraitImageData = data.getByteArray( PROP_PORTRAIT );
		mainActor.gameModel.restoreCustomizationData( data );
		mainActor.gameModel.animatorGameModel.resetAnimationState();
		
		currentScene = data.getString( PROP_CURRENT_SCENE );
		mapScene = data.getString( PROP_MAP_SCENE );
		mapPos = data.getVector2( PROP_MAP_POS );
		GuiMapLocalOverlay.instance.loadMapTexture( mapScene );
		
		// Saves without a class id load as Warrior; saves without a name load as "Player".
		mainActor.classId = data.getString( PROP_CLASS_ID, "Warrior" );
		DataStringList talentGroups = data.getDataStringList( PROP_TALENT_GROUPS );
		mainActor.listTalentGroupIds.Clear();
		// The loaded groups replace the current list rather than extending it.
		foreach( string talentGroupId in talentGroups ) {
			mainActor.listTalentGroupIds.Add( talentGroupId );
		}
		
		questMgr.loadData( data );
		achievementMgr.loadData( data );
		FactionMgr.instance.loadData( data );
		recipeMgr.loadData( data );
		
		PlayerInterface.instance.actionWheel.loadData( data );
		
		// Load reads the currency last, after all sub-managers have restored, so it overrides any
		// value set during their loading.
		iapCurrency = data.getInt( PROP_IAP_CURRENCY );
		
	}
	
	/** Saves the data to the data table when a game is saved. */
	public override void onGameSave() {
		LogMgr.log( LogMgr.LogLevel.RELEASE, MyGameMgr.LOG_DATA, "player onGameSave" );
		
		DataTable data = getDataTable();
		
		// The table is cleared first so keys left from an earlier save do not survive into this
		// one.
		data.clear();
		
		data.setString( PROP_PLAYER_NAME, mainActor.name );
		data.setByteArray( PROP_PORTRAIT, portraitImageData );
		data.setString( PROP_DEFAULT_MODEL, mainActor.defaultModelId );
		data.setString( PROP_CURRENT_MODEL, mainActor.modelId );
		mainActor.gameModel.storeCustomizationData( data );
		
		data.setString( PROP_CLASS_ID, mainActor.classId );
		DataStringList talentGroups = new DataStringList();
		talentGroups.AddRange( mainActor.listTalentGroupIds );
		data.setDataStringList( PROP_TALENT_GROUPS, talentGroups );
		
		data.setInt( PROP_IAP_CURRENCY, iapCurrency );
		
		data.setString( PROP_CURRENT_SCENE, currentScene );
		data.setString( PROP_MAP_SCENE, mapScene );
		data.setVector2( PROP_MAP_POS, mapPos );
		
		// The screenshot is captured during the save itself, so it shows whatever the main camera
		// renders at that moment.
		data.setByteArray( PROP_SCREENSHOT, CaptureRenderTex.instance.capture( CameraMgr.instance.tCamMain, false, false ) );
		
		
		questMgr.saveData( data );
		achievementMgr.saveData( data );
		FactionMgr.instance.saveData( data );
		recipeMgr.saveData( data );
		
		PlayerInterface.instance.actionWheel.saveData( data );
		
	}
	
}
