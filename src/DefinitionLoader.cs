/*
 * Builds every game definition table at startup by reading XML resources and handing each parsed
 * element to a static manager class. loadDefinitions walks the definition kinds in a fixed order.
 * For each kind it calls clearDefs, fetches every file listed in that manager's resourceFiles
 * through FileMgr.instance, and passes the text to the matching parse method. Each parser streams
 * the XML with XmlReader and keeps the most recently opened parent object in a local variable, so
 * child elements attach to whatever parent came before them in document order. Some kinds run a
 * linking step once all their files are parsed, and the shared getAttValue overloads supply a
 * typed default whenever an attribute is absent.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;

/// <summary>
/// Loads a variety of game data definitions
/// </summary>
public class DefinitionLoader : MonoBehaviour
{
	/// <summary>
	/// Load all game definitions here
	/// </summary>
	public static void loadDefinitions()
	{
		// Wall-clock seconds since startup, unaffected by Time.timeScale, used only for the total
		// load time logged at the end.
		float startTimer = Time.realtimeSinceStartup;
		// Sets the data channel to DEBUG, the level of the per-file messages below, and silences
		// the combat channel while loading.
		LogMgr.setLogLevel(MyGameMgr.LOG_DATA, LogMgr.LogLevel.DEBUG);
		LogMgr.setLogLevel(MyGameMgr.LOG_COMBAT, LogMgr.LogLevel.NONE);
		LogMgr.enableLogToConsole = true;


		// Reused by every section to hold the text of the file currently being parsed.
		string data = null;

		LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading data defintions...");

		/*
		 * Item Defs
		 */
		ItemDefMgr.clearDefs();
		// Items are loaded first, so the loot verification further down runs only after ItemDefMgr
		// has been filled.
		for(int i = 0; i < ItemDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading item definitions: " + ItemDefMgr.resourceFiles[i]);

			// When this returns null, the file is skipped and no "Finished" line is logged for it.
			data = FileMgr.instance.getResourceDataString( ItemDefMgr.resourceFiles[i]);

			if(data != null)
			{
				parseItemXML(data);
				LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading item definitions: " + ItemDefMgr.resourceFiles[i]);
			}
		}// end for

		/*
		 * Loot Defs
		 */
		LootDefMgr.clearDefs();
		// Custom loot definitions are created after the clear and before any file is parsed, so
		// entries from files are added alongside them.
		LootDefMgr.createCustomLootDefs();
		for(int i = 0; i < LootDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading loot definitions: " + LootDefMgr.resourceFiles[i]);

			data = FileMgr.instance.getResourceDataString( LootDefMgr.resourceFiles[i]);

			if(data != null)
			{
				parseLootXML(data);
				LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading loot definitions: " + LootDefMgr.resourceFiles[i]);
			}
		}// end for

		// verify all loot items & pause if something is amiss
		if(!LootDefMgr.verifyLootItems()) {
			// Debug.Break pauses the editor at the end of the frame; the rest of this method still
			// runs to completion.
			Debug.LogError("Failed to verify loot items!");
			Debug.Break();
		}

		/*
		 * Npc Defs
		 */
		NpcDefMgr.clearDefs();
		for(int i = 0; i < NpcDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading npc definitions: " + NpcDefMgr.resourceFiles[i]);

			data = FileMgr.instance.getResourceDataString( NpcDefMgr.resourceFiles[i]);

			if(data != null)
			{
				parseNpcXML(data);
				LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading npc definitions: " + NpcDefMgr.resourceFiles[i]);
			}
		}// end for
		
		
		/*
		 * Dialog Defs
		 */
		DialogDefMgr.clearDefs();
		// addDialogOptionLinks runs once after this loop, so it works on the dialogs from every
		// dialog file.
		for(int i = 0; i < DialogDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading dialog definitions: " + DialogDefMgr.resourceFiles[i]);

			data = FileMgr.instance.getResourceDataString( DialogDefMgr.resourceFiles[i]);

			if(data != null)
			{
				parseDialogXML(data);
				LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading npc definitions: " + DialogDefMgr.resourceFiles[i]);
			}
		}// end for
		
		// make all links between dialogs and dialog options
		DialogDefMgr.addDialogOptionLinks();
		
		
		/*
		 * Actor Model Defs
		 */
		ActorModelDefMgr.clearDefs();
		for(int i = 0; i < ActorModelDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading actor model definitions: " + ActorModelDefMgr.resourceFiles[i]);

			data = FileMgr.instance.getResourceDataString( ActorModelDefMgr.resourceFiles[i]);

			if(data != null)
			{
				parseActorModelXML(data);
				LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading actor model definitions: " + ActorModelDefMgr.resourceFiles[i]);
			}
		}// end for

		
		/*
		 * Locations Definitions
		 */
		LocationDefMgr.clearDefs();
		for (int i=0; i<LocationDefMgr.resourceFiles.Length; ++i) 
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading locations definitions: " + LocationDefMgr.resourceFiles[i]);
			
			data = FileMgr.instance.getResourceDataString( LocationDefMgr.resourceFiles[i]);
			
			if(data != null)
			{
				parseLocationXML(data);
				LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading location definitions: " + LocationDefMgr.resourceFiles[i]);
			}
		}

		
		/*
		 * Game Flag Definitions
		 */
		GameFlagDefMgr.clearDefs();
		for(int i = 0; i < GameFlagDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading game flag definitions: " + GameFlagDefMgr.resourceFiles[i]);
			
			data = FileMgr.instance.getResourceDataString( GameFlagDefMgr.resourceFiles[i]);
			
			if(data != null)
			{
				parseGameFlagXML(data);
				LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading game flag definitions: " + GameFlagDefMgr.resourceFiles[i]);
			}
		}

		/*
		 * Journal Entry Definitions
		 */
		JournalEntryDefMgr.clearDefs();
		for(int i = 0; i < JournalEntryDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading journal entry definitions: " + JournalEntryDefMgr.resourceFiles[i]);
			
			data = FileMgr.instance.getResourceDataString( JournalEntryDefMgr.resourceFiles[i]);
			
			if(data != null)
			{
				parseJournalEntryXML(data);
				LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading journal entry definitions: " + JournalEntryDefMgr.resourceFiles[i]);
			}
		}
		
		/*
		 * Quest Defs
		 */
		QuestDefMgr.clearDefs();
		// Quests load after NPCs, so markAutoQuests below runs only once both managers are filled.
		for(int i = 0; i < QuestDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading quest definitions: " + QuestDefMgr.resourceFiles[i]);
			
			data = FileMgr.instance.getResourceDataString( QuestDefMgr.resourceFiles[i]);
			
			if(data != null)
			{
				parseQuestXML(data);
				LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading quest definitions: " + QuestDefMgr.resourceFiles[i]);
			}
		}// end for
		NpcDefMgr.markAutoQuests(); // make a map of npc that initiate automatic quests
		
		
		/*
		 * Particle System Definitions
		 */
		ParticleSystemDefMgr.clearDefs();
		for(int i = 0; i < ParticleSystemDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading particle system definitions: " + ParticleSystemDefMgr.resourceFiles[i]);
			
			data = FileMgr.instance.getResourceDataString( ParticleSystemDefMgr.resourceFiles[i]);
			
			if(data != null)
			{
				parseParticleSystemXML(data);
				LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading particle system definitions: " + ParticleSystemDefMgr.resourceFiles[i]);
			}
		}
		
		
		
		
		/*
		 * Talent Definitions
		 */
		TalentDefMgr.clearDefs();
		// connectTalentElements runs once after this loop, so it sees the talents from every file.
		for(int i = 0; i < TalentDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading talent definitions: " + TalentDefMgr.resourceFiles[i]);
			
			data = FileMgr.instance.getResourceDataString( TalentDefMgr.resourceFiles[i]);
			
			if(data != null)
			{
				parseTalentXML(data);
				LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading talent definitions: " + TalentDefMgr.resourceFiles[i]);
			}
		}
		// pair up all lineage/elements
		TalentDefMgr.connectTalentElements ();
		
		
		
		/*
		 * Class References
		 */
		ClassDefMgr.clearDefs();
		// The class, game text and recipe sections pass the fetched text straight to their
		// parsers.
		for(int i = 0; i < ClassDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading class definitions: " + ClassDefMgr.resourceFiles[i]);
			
			data = FileMgr.instance.getResourceDataString( ClassDefMgr.resourceFiles[i]);
			parseClassXML(data);
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading class definitions: " + ClassDefMgr.resourceFiles[i]);
		}
		
		
		/*
		 * Game Text
		 */
		GameTextMgr.clearDefs();
		for(int i = 0; i < GameTextMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading game text definitions: " + GameTextMgr.resourceFiles[i]);
			
			data = FileMgr.instance.getResourceDataString( GameTextMgr.resourceFiles[i]);
			parseGameTextXML(data);
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished loading game text definitions: " + GameTextMgr.resourceFiles[i]);
		}
		
		/*
		 * Recipe Text
		 */
		RecipeDefMgr.clearDefs();
		for(int i = 0; i < RecipeDefMgr.resourceFiles.Length; i++)
		{
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Loading recipe definitions: " + RecipeDefMgr.resourceFiles[i]);
			
			data = FileMgr.instance.getResourceDataString( RecipeDefMgr.resourceFiles[i]);
			parseRecipeXML(data);
			LogMgr.log(LogMgr.LogLevel.DEBUG, MyGameMgr.LOG_DATA, "Finished recipe definitions: " + RecipeDefMgr.resourceFiles[i]);
		}
		
		// Logged at DEFAULT rather than DEBUG; the value is elapsed seconds as a float, e.g. 0.42
		// for a 420 ms load.
		LogMgr.log(LogMgr.LogLevel.DEFAULT, MyGameMgr.LOG_DATA, "Total Data Defintion Load Time: " + (Time.realtimeSinceStartup - startTimer));
	}// end loadDefinitions()
	
	
	
	/*
	 * Various Parser functions
	 */
	public static void parseItemXML(string s)
	{
		// Only start elements are handled. Prefab, AttEffect and Material attach to the Item most
		// recently opened, so in the document they must come after an Item.
		StringReader sr = new StringReader(s);
		XmlReader reader = XmlReader.Create(sr);
		
		ItemDef itemDef = null;
		
		while(reader.Read())
		{
			if(reader.IsStartElement())
			{
				switch(reader.Name)
				{
				case "Item":
					// id, name and type are read directly with no default; grade falls back to "0"
					// before conversion.
					itemDef = new ItemDef(reader["id"], 
					                      reader["name"], 
					                      ItemDef.convertItemType(reader["type"]),
					                      ItemDef.convertItemGrade(getAttValue(reader, "grade", "0"))
					                      );
					itemDef.slot = Inventory.convertEquipSlot(getAttValue(reader, "slot", "NONE"));
					itemDef.power = getAttValue(reader, "power", 0f);
					itemDef.variance = getAttValue(reader, "variance", 0.25f);
					itemDef.weight = getAttValue(reader, "weight", 0.1f);
					itemDef.range = getAttValue(reader, "range", 1.5f);
					// A missing charges attribute leaves the value at -1.
					itemDef.charges = getAttValue(reader, "charges", -1);
					itemDef.twoHanded = getAttValue(reader, "twoHanded", false);
					// A null default selects the string overload of getAttValue, because string is
					// the only reference-type overload.
					itemDef.data = getAttValue(reader, "data", null);
					itemDef.questId = getAttValue(reader, "quest", null);
					itemDef.myGoldValue = getAttValue(reader, "value", 0);
					itemDef.iconName = getAttValue(reader, "icon", null);
					itemDef.speed = getAttValue(reader, "speed", 1f);
					itemDef.stackSize = getAttValue(reader, "stackSize", 1);
					itemDef.talentId = getAttValue(reader, "talentId", null);
					itemDef.talentLevel = getAttValue(reader, "talentLevel", 0);
					// Defaults are given as enum names via ToString, so they pass through the same
					// string converters as values written in the file.
					itemDef.attReqId = Attribute.convertAttributeId(getAttValue(reader, "attReq", Attribute.AttributeId.STRENGTH.ToString()));
					itemDef.attReqValue = getAttValue(reader, "attReqValue", 0);
					itemDef.damageType = GameEventMgr.convertDamageType(getAttValue(reader, "damageType", GameEventMgr.DamageType.Default.ToString()));
					
					// The item is registered before its children are read; the Prefab, AttEffect
					// and Material cases below modify this same object afterwards.
					ItemDefMgr.addItemDef(itemDef);
					break;
					
				case "Prefab":
					itemDef.addPrefabDef(reader["name"], getAttValue(reader, "mount", null));
					break;
					
				case "AttEffect":
					itemDef.addAttributEffect(Attribute.convertAttributeId(reader["att"]), getAttValue(reader, "value", 0f));
					break;
					
				case "Material":
					itemDef.addMaterialDef(reader["name"], getAttValue(reader, "index", 0));
					break;
				}// end switch
			}// end if element
		}// end while
	}// end parseItemDefs
	
	
	/// <summary>
	/// Three levels: Loot opens a table, LootSlot opens a slot in the current table, and LootItem
	/// adds one item id to the current slot.
	/// </summary>
	public static void parseLootXML(string s)
	{
		StringReader sr = new StringReader(s);
		XmlReader reader = XmlReader.Create(sr);
		
		LootDef lootDef = null;
		LootItemDef lootItemDef = null;
		
		while(reader.Read())
		{
			if(reader.IsStartElement())
			{
				switch(reader.Name)
				{
				case "Loot":
					lootDef = new LootDef(reader["id"], getAttValue(reader, "minGold", 0), getAttValue(reader, "maxGold", 0));
					
					LootDefMgr.addLootDef(lootDef);
					break;
				case "LootSlot":
					lootItemDef = new LootItemDef();
					// A missing percent means 100 and a missing quantity means 1.
					lootItemDef.percentChance = getAttValue(reader, "percent", 100);
					lootItemDef.quantity = getAttValue(reader, "quantity", 1);
					lootDef.addLootItemDef(lootItemDef);
					break;
				case "LootItem":
					lootItemDef.addItemDefId(reader["itemId"]);
					break;
					
				}// end switch
			}// end if element
		}// end while
	}// end parseLootXML
	
	/// <summary>
	/// Generic parser for dialog
	/// </summary>
	public static void parseDialogXML(string s)
	{
		StringReader sr = new StringReader(s);
		XmlReader reader = XmlReader.Create(sr);
		
		// Parser state: the current dialog, section and option, plus usedData, which receives
		// Condition elements. usedData points at the current option, or at the current action
		// while inside an Action element.
		DialogDef dialogDef = null;
		DialogSection section = null;
		DialogOption option = null;
		
		ConditionDef condition = null;
		ActionDef action = null;
		
		ConditionalDataDef usedData = null;
		
		while(reader.Read())
		{
			if(reader.IsStartElement())
			{
				switch(reader.Name)
				{
				case "Dialog":
					dialogDef = new DialogDef(getAttValue(reader, "id", null));
					dialogDef.optionsLink = getAttValue(reader, "options", null);
					dialogDef.enableBye = getAttValue(reader, "enableBye", false);
					dialogDef.endDialog = getAttValue(reader, "endDialog", false);
					
					// Every dialog is registered with the manager, nested or not.
					DialogDefMgr.addDialogDef(dialogDef);
					
					// if this is a child of a diloog option, link it to this dialog def
					if(option != null)
					{
						// A Dialog nested inside an Option becomes that option's child dialog; at
						// top level option is null and this is skipped.
						option.setChildDialogDef(dialogDef);
					}
					
					break;
						
				case "Section":
					section = new DialogSection();
					// A missing voiceClip becomes an empty string and a missing emoteGroup becomes
					// the default emote group.
					section.setVoiceClipName(getAttValue(reader, "voiceClip", String.Empty));
					section.emoteGroup = getAttValue(reader, "emoteGroup", GameModel.ANIM_GROUP_EMOTE_DEFAULT);
					
					dialogDef.addDialogSection(section);
					break;
					
				case "Text":
					// Text belongs to the option when no section is open. Opening an Option clears
					// section, so Text after an Option goes to the option until another Section
					// starts.
					string lang = getAttValue(reader, "Lang", LanguageMgr.ENGLISH);
					
					// Read advances to the node after the start tag, taken as the text content; it
					// is trimmed and passed through LanguageMgr.recordGlobal before being stored.
					if(reader.Read())
					{
						if(section == null) 
							option.setText(lang, LanguageMgr.recordGlobal(reader.Value.Trim()));
						else
							section.setText(lang, LanguageMgr.recordGlobal(reader.Value.Trim()));
					}
					break;
					
				case "Option":
					option = new DialogOption();
					// Clearing section here is what routes the following Text elements to the
					// option.
					section = null;
					option.dialogLinkId = getAttValue(reader, "dialog", null);
					
					// Conditions written directly under the option attach to it.
					usedData = option;
					
					dialogDef.addDialogOption(option);
					break;
					
				case "Action":
					// Presence of actionData alone decides the pair: actionData/actionData2 when
					// it exists, otherwise sData/sData2, with empty strings for any missing value.
					if(hasAttribute(reader, "actionData")) {
						// do this for backwards compatability 
						action = new ActionDef(getAttValue(reader, "actionId", String.Empty), getAttValue(reader, "actionData", String.Empty), getAttValue(reader, "actionData2", String.Empty));
					} else {
						action = new ActionDef(getAttValue(reader, "actionId", String.Empty), getAttValue(reader, "sData", String.Empty), getAttValue(reader, "sData2", String.Empty));    
					}
					    
					usedData = action;
					// Actions are always added to the current option, so an Action must sit inside
					// an Option.
					option.addAction(action);
					break;
					
				case "Condition":
					// type is required; sData and sData2 default to null and nData to 0.
					condition = new ConditionDef
					(
						ConditionDef.convertConditionType(reader["type"]),
						getAttValue(reader, "sData", null),
						getAttValue(reader, "sData2", null),
						getAttValue(reader, "nData", 0
					));
					// testValue defaults to true when absent.
					condition.setTestValue(getAttValue(reader, "testValue", true));
					// Goes to the action while inside an Action element, otherwise to the current
					// option.
					usedData.addCondition(condition);
					break;
				}
			}
			else
			{
				// End tags restore the enclosing context. An element written as self-closing
				// raises no end tag, so none of these resets happen for it.
				switch(reader.Name)
				{
				case "Option":
					if(option != null)
					{
						// Trace for Dialog A > Option o > Dialog B > Option p: closing p sets
						// dialogDef to p.parentDialogDef, closing B sets option to
						// B.parentDialogOption, and closing o sets dialogDef to o.parentDialogDef.
						dialogDef = option.parentDialogDef;
					}
					option = null;
					break;
					
				case "Dialog":
					// Makes the outer option current again, so Actions and Text after a nested
					// dialog still reach that option; dialogDef stays null until the option
					// closes.
					if(dialogDef.parentDialogOption != null)
					{
						option = dialogDef.parentDialogOption;
					}
					dialogDef = null;
					break;
				case "Action":
					// After an Action closes, later Conditions point back at the option.
					usedData = option;
					break;
				}// end close element
			}
		}
	}// end parseDialogXML
	
	
	/// <summary>
	/// Att, DialogConfig, TrainingConfig and AutoQuest attach to the latest Npc; Condition attaches
	/// to the latest DialogConfig.
	/// </summary>
	public static void parseNpcXML(string s)
	{
		StringReader sr = new StringReader(s);
		XmlReader reader = XmlReader.Create(sr);
		
		NpcDef npcDef = null;
		DialogConfig dialogConfig = null;
		ConditionDef condition = null;
		TrainingConfig trainingConfig = null;
		
		while(reader.Read())
		{
			if(reader.IsStartElement())
			{
				switch(reader.Name)
				{
				case "Npc":
					npcDef = new NpcDef(reader["id"], reader["name"]);
					// minLevel and maxLevel are required. int.Parse throws on a missing or
					// non-numeric value, and nothing here catches it, so the exception ends this
					// file and loadDefinitions.
					npcDef.minLevel = int.Parse(reader["minLevel"]);
					npcDef.maxLevel = int.Parse(reader["maxLevel"]);
					npcDef.isUnique = getAttValue(reader, "unique", false);
					npcDef.autoLevelFactor = getAttValue(reader, "autoLevelFactor", 0.5f);
					// lootId is read directly and is null when absent.
					npcDef.lootId = reader["lootId"];
					
					NpcDefMgr.addNpcDef(npcDef);
					break;

				case "Att":
					// The value attribute is required and is parsed as an integer.
					npcDef.addAttConfig(new AttConfig(Attribute.convertAttributeId(reader["id"]), int.Parse(reader["value"])));
					break;

				case "DialogConfig":
					dialogConfig = new DialogConfig(reader["id"]);
					npcDef.addDialogConfig(dialogConfig);
					break;

				case "Condition":
					condition = new ConditionDef
						(
							ConditionDef.convertConditionType(reader["type"]),
							getAttValue(reader, "sData", null),
							getAttValue(reader, "sData2", null),
							getAttValue(reader, "nData", 0
						));
						condition.setTestValue(getAttValue(reader, "testValue", true));
						dialogConfig.addCondition(condition);
					break;

				case "TrainingConfig":
					// A missing min means 0 and a missing max means 50.
					trainingConfig = new TrainingConfig(Attribute.convertAttributeId(reader["id"]), getAttValue(reader, "min", 0), getAttValue(reader, "max", 50));
					npcDef.addTrainingConfig(trainingConfig);
					break;

				case "AutoQuest":
					// The trimmed text content of the element is passed to addAutoQuest.
					if (reader.Read())
					{
						npcDef.addAutoQuest(reader.Value.Trim());
					}
					break;
				}
			}
		}
	}// end parseNpcXML()
	
	
	/// <summary>
	/// Quest, StartText, ProgressText, EndText and ItemReward act on the latest Quest. JournalText,
	/// Condition and Marker act on the latest Step.
	/// </summary>
	public static void parseQuestXML(string s)
	{
		StringReader sr = new StringReader(s);
		XmlReader reader = XmlReader.Create(sr);
		
		QuestDef questDef = null;
		QuestStep step = null;
		ConditionDef condition = null;
		QuestStepMarker marker = null;
		string lang = null;
		
		while(reader.Read())
		{
			if(reader.IsStartElement())
			{
				switch(reader.Name)
				{
				case "Quest":
					questDef = new QuestDef(reader["id"], reader["name"]);
					questDef.gold = getAttValue(reader, "gold", 0);
					questDef.xp = getAttValue(reader, "xp", 0);
					questDef.faction = getAttValue(reader, "faction", 0);
					questDef.chainQuestId = getAttValue(reader, "chainQuestId", null);
					questDef.recipeId = getAttValue(reader, "recipe", null);
					questDef.autoComplete = getAttValue(reader, "autoComplete", false);
					questDef.itemOnAccept = getAttValue(reader, "itemOnAccept", string.Empty);
					
					QuestDefMgr.addQuestDef(questDef);
					break;
					
				case "Step":
					// An unnamed step takes questDef.listSteps.Count as its name, e.g. "2" when
					// the list already holds two entries.
					step = new QuestStep(getAttValue(reader, "name", questDef.listSteps.Count.ToString()));
					step.nextStepName = getAttValue(reader, "nextStep", null);
					step.setGoalText(LanguageMgr.recordGlobal(getAttValue(reader, "goalText", null)));
					// Steps auto-advance unless autoAdvance is given as false.
					step.setAutoAdvance(getAttValue(reader, "autoAdvance", true));
					
					questDef.addStep(step);
					break;

				case "JournalText":
					lang = getAttValue(reader, "Lang", LanguageMgr.ENGLISH);
					
					if(reader.Read()) {
						step.setJournalText(lang, LanguageMgr.recordGlobal(reader.Value.Trim()));
					}
					break;
					
				case "Condition":
					condition = new ConditionDef
						(
						ConditionDef.convertConditionType(reader["type"]),
						getAttValue(reader, "sData", null),
						getAttValue(reader, "sData2", null),
						getAttValue(reader, "nData", 0
							));
					condition.setTestValue(getAttValue(reader, "testValue", true));
					step.addCondition(condition);
					break;
					
				case "Marker":
					// Scene and object names default to null when absent.
					marker = new QuestStepMarker(getAttValue(reader, "scene", null), getAttValue(reader, "object", null));
					step.addQuestStepMarker(marker);
					break;
					
				case "StartText":
					lang = getAttValue(reader, "Lang", LanguageMgr.ENGLISH);
					
					if(reader.Read()) {
						questDef.setTextStart(lang, LanguageMgr.recordGlobal(reader.Value.Trim()));
					}
					break;

				case "ProgressText":
					lang = getAttValue(reader, "Lang", LanguageMgr.ENGLISH);
					
					if(reader.Read()) {
						questDef.setTextProgress(lang, LanguageMgr.recordGlobal(reader.Value.Trim()));
					}
					break;

				case "EndText":
					lang = getAttValue(reader, "Lang", LanguageMgr.ENGLISH);
					
					if(reader.Read()) {
						questDef.setTextEnd(lang, LanguageMgr.recordGlobal(reader.Value.Trim()));
					}
					break;

				case "ItemReward":
					// Each ItemReward element adds one trimmed text entry to listItems.
					if(reader.Read()) {		
						questDef.listItems.Add(reader.Value.Trim());
					}
					break;
				}// end switch
			}// end if start tag
		}// end while
	}// end parseQuestXML
	
	
	/// <summary>
	/// AnimSound, AnimMove, AnimGroupChain and ungrouped AnimGroup attach to the latest ActorModel.
	/// An Anim goes to the latest AnimGroup, and animChain decides where new groups go.
	/// </summary>
	public static void parseActorModelXML(string s)
	{
		StringReader sr = new StringReader(s);
		XmlReader reader = XmlReader.Create(sr);
		
		ActorModelDef actorModel = null;
		AnimGroup animGroup = null;
		AnimGroupChain animChain = null;
		AnimConfig anim = null;
		
		while(reader.Read())
		{
			if(reader.IsStartElement())
			{
				switch(reader.Name)
				{
				case "ActorModel":
					actorModel = new ActorModelDef(reader["id"]);
					actorModel.ragdollDeath = getAttValue(reader, "ragdollDeath", false);
					
					ActorModelDefMgr.addActorModelDef(actorModel);
					break;
					
				case "AnimSound":
					// percent is set by the object initializer after the constructor runs,
					// defaulting to 100.
					AnimSound animSound = 
						new AnimSound
						(
							SoundPoolCombatSource.convertEventId(reader["eventId"]),
							getAttValue(reader, "delay", 0f)
						)
						{
							percent = getAttValue(reader, "percent", 100)
						};
					
					// Sounds are keyed by the element's name attribute.
					actorModel.addAnimSound(reader["name"], animSound);
					
					break;
					
				case "AnimMove":
					// Each of the five movement values defaults to 0 when absent.
					AnimMove aMove = new AnimMove
					(
						getAttValue(reader, "speed", 0f),
						getAttValue(reader, "duration", 0f),
						getAttValue(reader, "dir", 0f),
						getAttValue(reader, "jumpPower", 0f),
						getAttValue(reader, "delay", 0f)
					);
					
					actorModel.addAnimMove(reader["name"], aMove);
					
					break;
										
				case "AnimGroupChain":
					animChain = new AnimGroupChain(reader["name"]);
					actorModel.addAnimGroupChain(animChain);
					// A missing chainResetTime means 1.
					animChain.setChainResetTime(getAttValue(reader, "chainResetTime", 1f));
					break;
					
				case "AnimGroup":
					animGroup = new AnimGroup(reader["name"]);
					// While a chain is open, new groups belong to the chain instead of the model.
					if(animChain == null)
						actorModel.addAnimGroup(animGroup);
					else
						animChain.addAnimGroup(animGroup);
					
					// chainResetTime is applied only when written, so groups without it are left
					// as the constructor made them.
					if(hasAttribute(reader, "chainResetTime"))
					{
						animGroup.configAnimChain(getAttValue(reader, "chainResetTime", 1f));
					}
					break;
					
				case "Anim":
					anim = new AnimConfig(reader["name"]);
					
					// Have valid values at defaults.. (used to default to 0)
					anim.readyTime = getAttValue(reader, "readyTime", 0f);
					// releaseTime defaults to 0.3 and speed to 1.
					anim.releaseTime = getAttValue(reader, "releaseTime", 0.3f);
					anim.speed = getAttValue(reader, "speed", 1f);
					// finishTime, resetAnim and dirHit are assigned only when present, otherwise
					// they keep the values AnimConfig already holds.
					if(hasAttribute(reader, "finishTime"))
						anim.finishTime = getAttValue(reader, "finishTime", 0f);
					if(hasAttribute(reader, "resetAnim"))
						anim.resetAnim = getAttValue(reader, "resetAnim", String.Empty);
					if(hasAttribute(reader, "dirHit"))
						anim.dirHit = AnimConfig.convertDirFromString(getAttValue(reader, "dirHit", "RIGHT"));
					anim.shakePower = getAttValue(reader, "shakePower", 0f);
					anim.shakeDuration = getAttValue(reader, "shakeDuration", 0f);
					anim.tag = getAttValue(reader, "tag", string.Empty);
					anim.animLayer = getAttValue(reader, "layer", 0);
					
					// Added to the latest AnimGroup, whether that group sits in a chain or
					// directly on the model.
					animGroup.listAnimConfig.Add(anim);
					break;
				}
			}
			else
			{
				switch(reader.Name)
				{
				// Groups after a closed chain go back onto the model.
				case "AnimGroupChain":
					// close groupchain
					animChain = null;
					break;
				}
			}
		}
	}// end parseActorModelXML()
	
	/// <summary>
	/// Name elements act on the latest Location, and their text is stored as read, without
	/// recordGlobal.
	/// </summary>
	public static void parseLocationXML(string s)
	{
		StringReader sr = new StringReader(s);
		XmlReader reader = XmlReader.Create(sr);
		
		LocationDef locationDef = null;
		string lang = null;
		
		while(reader.Read())
		{
			if(reader.IsStartElement())
			{
				switch(reader.Name)
				{
				case "Location":
					// Map coordinates default to 0.
					locationDef = new LocationDef(reader["id"], getAttValue(reader, "mapX", 0f), getAttValue(reader, "mapY", 0f));
					locationDef.groupId = getAttValue(reader, "group", null);
					locationDef.sceneName = getAttValue(reader, "targetScene", null);
					locationDef.targetObjectName = getAttValue(reader, "targetObjectName", null);
					
					LocationDefMgr.addLocationDef(locationDef);
					break;
					
				case "Name":
					lang = getAttValue(reader, "Lang", LanguageMgr.ENGLISH);
					
					if(reader.Read()) {
						locationDef.setText(lang, reader.Value.Trim());
					}
					break;
				}// end switch
			}// end if start tag
		}// end while
	}// end parseLocationXML
	
	
	/// <summary>
	/// Name elements act on the latest GameFlag, and their text is stored as read, without
	/// recordGlobal.
	/// </summary>
	public static void parseGameFlagXML(string s)
	{
		StringReader sr = new StringReader(s);
		XmlReader reader = XmlReader.Create(sr);
		
		GameFlagDef gameFlagDef = null;
		string lang = null;
		
		while(reader.Read())
		{
			if(reader.IsStartElement())
			{
				switch(reader.Name)
				{
				case "GameFlag":
					gameFlagDef = new GameFlagDef(reader["id"]);
					
					GameFlagDefMgr.addGameFlagDef(gameFlagDef);
					break;
					
				case "Name":
					lang = getAttValue(reader, "Lang", LanguageMgr.ENGLISH);
					
					if(reader.Read()) {
						gameFlagDef.setText(lang, reader.Value.Trim());
					}
					break;
				}// end switch
			}// end if start tag
		}// end while
	}// end parseGameFlagXML
	
	
	/// <summary>
	/// Each Particle is added to the latest ParticleSystem, with its mount defaulting to "Root".
	/// </summary>
	public static void parseParticleSystemXML(string s)
	{
		StringReader sr = new StringReader(s);
		XmlReader reader = XmlReader.Create(sr);
		
		ParticleSystemDef psDef = null;
		ParticleDef pDef = null;
		
		while(reader.Read())
		{
			if(reader.IsStartElement())
			{
				switch(reader.Name)
				{
				case "ParticleSystem":
					psDef = new ParticleSystemDef(reader["id"]);
					psDef.shakePower = getAttValue(reader, "shakePower", 0f);
					psDef.shakeDuration = getAttValue(reader, "shakeDuration", 0f);
					
					ParticleSystemDefMgr.addParticleSystemDef(psDef);
					break;
					
				case "Particle":
					pDef = new ParticleDef(reader["prefab"]);
					pDef.particleMount = ParticleDef.convertParticleMountName(getAttValue(reader, "mount", "Root"));
					
					psDef.listParticleDefs.Add(pDef);
					break;
				}// end switch
			}// end if start tag
		}// end while
	}// end parseParticleSystemXML
	
	
	/// <summary>
	/// Talent elements may nest. The current talent is remembered as the parent of the next Talent
	/// opened, and the closing tag steps back to that parent.
	/// </summary>
	public static void parseTalentXML(string s)
	{
		StringReader sr = new StringReader(s);
		XmlReader reader = XmlReader.Create(sr);
		
		TalentDef talentDef = null;
		TalentDef parentTalentDef = null;
		TalentLevel level = null;
		CharacterRequirement charReq = null;
		EffectRequirement effectReq = null;
		
		while(reader.Read())
		{
			if(reader.IsStartElement())
			{
				switch(reader.Name)
				{
				case "Talent":
					// Trace: Talent A containing B, then C: opening A gives parent null, opening B
					// gives parent A, closing B restores A, opening C gives parent A, and closing
					// A restores null.
					parentTalentDef = talentDef;
					talentDef = new TalentDef(reader["id"], LanguageMgr.recordGlobal(reader["name"]), getAttValue(reader, "tag", null));
					
					// Check for duplicate id's
					if(TalentDefMgr.hasTalentDef(talentDef.id)) {
						// The duplicate is only logged, with the line number of the current
						// element; it is still configured and added below.
						IXmlLineInfo xmlInfo = (IXmlLineInfo)reader;
						Debug.LogError("Error: Duplicate talent ID: " + talentDef.id + " line: " + xmlInfo.LineNumber);
					}
					
					talentDef.parentTalentDef = parentTalentDef;
					talentDef.relPos = new Vector2(getAttValue(reader, "relx", 0f), getAttValue(reader, "rely", 0f));
					talentDef.iconName = getAttValue(reader, "icon", null);
					talentDef.effectId = getAttValue(reader, "effectId", null);
					talentDef.stackGroup = getAttValue(reader, "stackGroup", null);
					talentDef.durationTicks = getAttValue(reader, "durationTicks", 0);
					talentDef.chainEffectId = getAttValue(reader, "chainEffectId", string.Empty);// chainEffectLevel moved to levels..
					talentDef.minPower = getAttValue(reader, "minPower", 0);
					talentDef.maxPower = getAttValue(reader, "maxPower", 0);
					talentDef.data = getAttValue(reader, "data", 0);
					talentDef.sData = getAttValue(reader, "sData", null);
					// Cooldown defaults to 2 when absent.
					talentDef.timeCooldown = getAttValue(reader, "cooldown", 2f);
					talentDef.psPrepare = getAttValue(reader, "psPrepare", null);
					talentDef.psReleaseSelf = getAttValue(reader, "psReleaseSelf", null);
					talentDef.psReleaseTarget = getAttValue(reader, "psReleaseTarget", null);
					talentDef.psHit = getAttValue(reader, "psHit", null);
					talentDef.psWorld = getAttValue(reader, "psWorld", null);
					talentDef.damageType = GameEventMgr.convertDamageType(getAttValue(reader, "damageType", GameEventMgr.DamageType.Default.ToString()));
					// action defaults to "None" and targetType to "Self" before conversion.
					talentDef.actionId = AnimatorGameModel.convertActionID(getAttValue(reader, "action", "None"));
					talentDef.targetType = TalentDef.convertTargetType(getAttValue(reader, "targetType", "Self"));
					talentDef.range = getAttValue(reader, "range", 0f);
					talentDef.healthCost = getAttValue(reader, "healthCost", 0);
					talentDef.manaCost = getAttValue(reader, "manaCost", 0);
					talentDef.minLevel = getAttValue(reader, "minLevel", 0);
					
					TalentDefMgr.addTalentDef(talentDef);
					break;
					
				case "TalentLevel":
					// The level is linked to its talent and added at once. All factors default to
					// 1.0 and chainEffectLevel defaults to 1.
					level = new TalentLevel(talentDef);
					talentDef.talentLevels.Add(level);
					level.powerFactor = getAttValue(reader, "powerFactor", 1.0f);
					level.durationFactor = getAttValue(reader, "durationFactor", 1.0f);
					level.cooldownFactor = getAttValue(reader, "cooldownFactor", 1.0f);
					level.costFactor = getAttValue(reader, "costFactor", 1.0f);
					level.dataFactor = getAttValue(reader, "dataFactor", 1.0f);
					level.chainEffectLevel = getAttValue(reader, "chainEffectLevel", 1);
					break;
					
				case "CharacterRequirement":
					charReq = new CharacterRequirement(CharacterRequirement.convertTypeName(reader["type"]), getAttValue(reader, "sData", String.Empty), getAttValue(reader, "nData", 0));
					// Requirements attach to the current talent, not to a level.
					talentDef.listRequirements.Add(charReq);
					break;
					
				case "EffectRequirement":
					effectReq = new EffectRequirement(EffectRequirement.convertTypeName(reader["type"]));
					talentDef.listEffectReqs.Add(effectReq);
					break;
					
				case "AttEffect":
					// Effects go to the latest TalentLevel, so an AttEffect must follow a
					// TalentLevel.
					level.listTalentEffects.Add(new AttEffect(Attribute.convertAttributeId(reader["att"]), getAttValue(reader, "value", 0f)));
					break;
					
				case "Text":
					string lang = getAttValue(reader, "Lang", LanguageMgr.ENGLISH);
					
					if(reader.Read()) {
						talentDef.setText(lang, LanguageMgr.recordGlobal(reader.Value.Trim()));
					}
					break;
				}// end switch
			}// end if element start
			else 
			{
				switch(reader.Name)
				{
				case "Talent":
					// This needs an explicit closing tag, since a self-closing Talent raises no
					// end element and would stay current.
					talentDef = talentDef.parentTalentDef;
					break;
				}// end switch
			}
	
	}// end while
	}// end parseTalentXML
	
	
	/// <summary>
	/// Page attaches to the latest JournalEntry, and Text to the latest Page.
	/// </summary>
	public static void parseJournalEntryXML(string s)
	{
		StringReader sr = new StringReader(s);
		XmlReader reader = XmlReader.Create(sr);
		
		JournalEntryDef entryDef = null;
		JournalPage page = null;
		
		while(reader.Read())
		{
			if(reader.IsStartElement())
			{
				switch(reader.Name)
				{
				case "JournalEntry":
					entryDef = new JournalEntryDef(reader["id"]);
					
					JournalEntryDefMgr.addJournalEntryDef(entryDef);
					break;
					
				case "Page":
					page = new JournalPage();
					
					entryDef.addPage(page);
					break;
					
				case "Text":
					string lang = getAttValue(reader, "Lang", LanguageMgr.ENGLISH);
					
					if(reader.Read()) {
						page.setText(lang, LanguageMgr.recordGlobal(reader.Value.Trim()));
					}
					break;
				}
			}
		}
	}// end parseJournalEntryXML()
	
	public static void parseClassXML(string s)
	{
		StringReader sr = new StringReader(s);
		XmlReader reader = XmlReader.Create(sr);
		
		CharClassDef classDef = null;
		
		while(reader.Read())
		{
			if(reader.IsStartElement())
			{
				switch(reader.Name)
				{
				case "Class":
					classDef = new CharClassDef(reader["id"], reader["name"]);
				
					ClassDefMgr.addClassDef(classDef);
					break;
					
				case "AbilityGroup":
					// Each AbilityGroup element appends one id to the class.
					classDef.abilityGroups.Add(reader["id"]);
					break;

				case "Text":
					string lang = getAttValue(reader, "Lang", LanguageMgr.ENGLISH);
					
					if(reader.Read()) {
						// Text elements set the class description for the given language.
						classDef.setTextDesc(lang, LanguageMgr.recordGlobal(reader.Value.Trim()));
					}
					break;
				}// end switch
			}// end if element start
		}// end while
	}// parseClassXML
	
	public static void parseGameTextXML(string s)
	{
		StringReader sr = new StringReader(s);
		XmlReader reader = XmlReader.Create(sr);
		
		GameTextDef gameTextDef = null;
		
		while(reader.Read())
		{
			if(reader.IsStartElement())
			{
				switch(reader.Name)
				{
				case "GameText":
					// Text elements that follow fill in this entry, one per language.
					gameTextDef = new GameTextDef(reader["id"]);
				
					GameTextMgr.addGameTextDef(gameTextDef);
					break;
					
				case "Text":
					string lang = getAttValue(reader, "Lang", LanguageMgr.ENGLISH);
					
					if(reader.Read()) {
						gameTextDef.setText(lang, LanguageMgr.recordGlobal(reader.Value.Trim()));
					}
					break;
				}// end switch
			}// end if element start
		}// end while
	}// parseGameTextXML
	
	
	public static void parseRecipeXML(string s)
	{
		StringReader sr = new StringReader(s);
		XmlReader reader = XmlReader.Create(sr);
		
		RecipeDef recipeDef = null;
		
		while(reader.Read())
		{
			if(reader.IsStartElement())
			{
				switch(reader.Name)
				{
				case "Recipe":
					// itemId and att are read directly; minSkill defaults to 0.
					recipeDef = new RecipeDef(reader["itemId"], getAttValue(reader, "minSkill", 0), Attribute.convertAttributeId(reader["att"]));
				
					RecipeDefMgr.addRecipeDef(recipeDef);
					break;
					
				case "RecipeItem":
					// Ingredients are added to the latest Recipe, with quantity defaulting to 1.
					recipeDef.addItemRecipeId(reader["itemId"], getAttValue(reader, "quantity", 1));
					break;
				}// end switch
			}// end if element start
		}// end while
	}// parseRecipeXML
	
	/// <summary>
	/// Tells an absent attribute apart from one written as empty, which counts as present.
	/// </summary>
	protected static bool hasAttribute(XmlReader reader, string attName)
	{
		if(reader[attName] == null) {
			return false;
		}
		return true;
	}
	
	
	/// <summary>
	/// A present but empty attribute returns the empty string, not the default.
	/// </summary>
	protected static string getAttValue(XmlReader reader, string attName, string defaultVal)
	{
		string s = reader[attName];
		if(s == null) {
			return defaultVal;
		}
		return s;
	}


	protected static float getAttValue(XmlReader reader, string attName, float defaultVal)
	{
		string s = reader[attName];
		if(s == null) {
			return defaultVal;
		}

		// InvariantCulture makes "0.25" read the same on every locale; empty or malformed text
		// throws.
		return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
	}
	
	protected static int getAttValue(XmlReader reader, string attName, int defaultVal)
	{
		string s = reader[attName];
		if(s == null) {
			return defaultVal;
		}
		
		// Uses the current culture and throws on values such as "1.5" or an empty string.
		return int.Parse(s);
	}
	
	protected static bool getAttValue(XmlReader reader, string attName, bool defaultVal)
	{
		string s = reader[attName];
		if(s == null) {
			return defaultVal;
		}
		
		// Accepts "true" or "false" in any letter case; values such as "1" or "yes" throw.
		return bool.Parse(s);
	}
	

}
