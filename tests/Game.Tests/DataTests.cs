/*
 * Checks the shipped definition data and the save tables. The first two tests create a FileMgr
 * object whose Awake fills static definition managers, then look definitions up by id. Both tests
 * must load first, because the GameTest constructor clears every game static before each test. The
 * third test fills two DataTables in a DataMgr and writes them through a FileWriteStream into a
 * memory buffer saved in the test's save folder. It then reads that file into a second DataMgr and
 * compares each typed value.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
	/// <summary>
	/// As the start does: FileMgr's Awake loads every definition file from Resources/Data.
	/// </summary>
	private void loadDefinitions()
	{
		// The new object is active, so FileMgr's Awake runs as soon as the component is added, and
		// the definitions are loaded before this method returns.
		new GameObject("FileMgr").AddComponent<FileMgr>();
	}

	[Fact]
	public void shippedDefinitionsLoadAndLink()
	{
		loadDefinitions();

		Assert.Equal(ItemDef.ItemType.BOW, ItemDefMgr.getItemDef("I4_hunting_bow").type);
		Assert.Equal(Inventory.EquipSlot.CHEST, ItemDefMgr.getItemDef("I10_leather_vest").slot);
		Assert.Equal("potion_heal", ItemDefMgr.getItemDef("I240").talentId);
		Assert.NotNull(JournalEntryDefMgr.getJournalEntryDef("I900_book_aralon"));
		Assert.True(LootDefMgr.verifyLootItems());
		Assert.Equal(3, LootDefMgr.getLootDef("Bandit").listLootItems.Count);

		NpcDef trader = NpcDefMgr.getNpcDef("N1_trader");
		Assert.Equal("TraderStock", trader.lootId);
		Assert.True(QuestDefMgr.getQuestDef("Q2_history").isAutoQuest);

		// options of a linked dialog are copied in; an option leads to its child dialog or link
		DialogDef greet = DialogDefMgr.getDialogDef("D_trader_greet");
		// Four options counting those copied in from the linked dialog: option 2 leads by link to
		// the rumours dialog, option 0 to a child dialog of one section.
		Assert.Equal(4, greet.dialogOptions.Count);
		Assert.Equal("D_trader_rumours", greet.dialogOptions[2].dialogLinkId);
		Assert.Equal(1, greet.dialogOptions[0].getChildDialogDef().getNumSections());
		Assert.Equal(3, greet.dialogOptions[1].listActions.Count);
		Assert.Equal(4, DialogDefMgr.getDialogDef("D_trader_rumours").dialogOptions.Count);

		QuestDef wolves = QuestDefMgr.getQuestDef("Q1_wolves");
		Assert.Equal(2, wolves.listSteps.Count);
		Assert.True(wolves.getStep("hunt").hasKillCondition("N2_wolf"));
		// getNextStepName takes the step object, not its name, and gives the name of the step
		// after it.
		Assert.Equal("return", wolves.getNextStepName(wolves.getStep("hunt")));

		Assert.Equal(5, ClassDefMgr.getCharClasses("trollMale").Count);
		Assert.Contains("Warrior", ClassDefMgr.getCharClassDef("Warrior").abilityGroups);
		TalentDef riposte = TalentDefMgr.getTalentDef("riposte");
		// Same, not Equal: linking sets parentTalentDef to the very instance the manager holds for
		// "parry".
		Assert.Same(TalentDefMgr.getTalentDef("parry"), riposte.parentTalentDef);
		Assert.True(TalentDefMgr.getTalentDef("parry").isPassive());
		foreach(string model in new string[] { "humanMale", "humanFemale", "elfMale", "elfFemale", "trollMale" }) {
			Assert.NotNull(ActorModelDefMgr.getActorModelDef(model));
		}
		Assert.Equal("aralon_continent", LocationDefMgr.getLocationDef("HouseStart").sceneName);
		Assert.Equal(3, RecipeDefMgr.getAllRecipes().Count);
	}

	[Fact]
	public void unmetConditionFailsItsDefinition()
	{
		loadDefinitions();

		// No quest is completed yet: the trader's thank-you dialog is skipped for his greeting, and
		// the hand-in option stays hidden.
		Assert.Equal("D_trader_greet", NpcDefMgr.getNpcDef("N1_trader").getCurrentDialogId());
		Assert.False(DialogDefMgr.getDialogDef("D_trader_greet").dialogOptions[1].isEnabled());

		ConditionalDataDef def = new ConditionalDataDef();
		ConditionDef notStarted = new ConditionDef(ConditionDef.ConditionType.QUEST_STARTED, "Q1_wolves", null, 0);
		// With the test value false the condition holds while Q1_wolves is not started, so this
		// definition of one condition is met.
		notStarted.setTestValue(false);
		def.addCondition(notStarted);
		Assert.True(def.isConditionsMet());
		// One unmet condition fails the whole definition: the fresh player does not meet LEVEL 2,
		// so the result turns false.
		def.addCondition(new ConditionDef(ConditionDef.ConditionType.LEVEL, null, null, 2));
		Assert.False(def.isConditionsMet());
	}

	[Fact]
	public void dataTablesSurviveSaveAndLoad()
	{
		DataMgr dm = new DataMgr();
		DataTable a = dm.createDataTable("A");
		a.setString("s", "text");
		// A null string is kept as a key of its own, so after loading hasKey finds it and
		// getString gives null rather than the default passed.
		a.setString("none", null);
		a.setInt("n", 5);
		a.setFloat("f", 1.5f);
		a.setBool("b", true);
		a.setVector2("v2", new Vector2(4, 5));
		a.setVector3("v3", new Vector3(1, 2, 3));
		a.setByteArray("bytes", new byte[] { 1, 2, 3 });
		DataStringList list = new DataStringList();
		list.AddRange(new string[] { "x", "y" });
		a.setDataStringList("list", list);
		DataTable b = dm.createDataTable("B");
		// B is still written and read back while non-persistent; it is dropped only by
		// clearNonPersistentData.
		b.persistent = false;
		b.setInt("n", 7);

		string file = Path.Combine(saveDir, "data.sav");
		MemoryStream ms = new MemoryStream();
		// The MemoryStream is read with ToArray after the writer is closed; the file goes in the
		// temp save folder, which Dispose deletes.
		FileWriteStream w = new FileWriteStream(new BinaryWriter(ms), ms);
		dm.saveToStream(w);
		w.close();
		File.WriteAllBytes(file, ms.ToArray());

		DataMgr dm2 = new DataMgr();
		// Reading from the file's bytes means the round trip covers exactly what was written to
		// disk.
		dm2.loadFromStream(new FileReadStream(new BinaryReader(new MemoryStream(File.ReadAllBytes(file)))));
		DataTable a2 = dm2.getDataTable("A");
		Assert.True(a2.persistent);
		Assert.Equal("text", a2.getString("s"));
		Assert.True(a2.hasKey("none"));
		Assert.Null(a2.getString("none", "default"));
		Assert.Equal(5, a2.getInt("n"));
		Assert.Equal(1.5f, a2.getFloat("f"));
		Assert.True(a2.getBool("b"));
		Assert.Equal(new Vector2(4, 5), a2.getVector2("v2"));
		Assert.Equal(new Vector3(1, 2, 3), a2.getVector3("v3"));
		Assert.Equal(new byte[] { 1, 2, 3 }, a2.getByteArray("bytes"));
		Assert.Equal(new List<string> { "x", "y" }, a2.getDataStringList("list"));
		// A key never written gives the passed default, 9.
		Assert.Equal(9, a2.getInt("missing", 9));
		Assert.False(dm2.getDataTable("B").persistent);
		Assert.Equal(7, dm2.getDataTable("B").getInt("n"));

		// a save keeps only the persistent tables
		dm2.clearNonPersistentData();
		Assert.False(dm2.hasDataTable("B"));
		Assert.True(dm2.hasDataTable("A"));
	}
}
