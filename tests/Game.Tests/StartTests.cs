using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	/// <summary>
	/// Plays a command file from tests/Game.Tests/Data as the start reads it.
	/// </summary>
	static void playFile(string name)
	{
		using (TextReader reader = File.OpenText(Path.Combine(AppContext.BaseDirectory, "Data", name))) {
			Program.run(reader);
		}
	}

	[Fact]
	public void logoInitLoadsStartGame()
	{
		Program.run(new StringReader("frames 10\n"));
		string log = output.ToString();
		Assert.Contains("Loading version 2.41 build 18", log);
		Assert.Contains("Setting quality level to index: 3", log);
		Assert.Equal("StartGame", Application.loadedLevelName);
	}

	/// <summary>
	/// A first start (no save folder) asks for the language: Deutsch gives "Tap to begin" and the
	/// main menu in German, and a second start goes straight to "Tap to begin", in German.
	/// </summary>
	[Fact]
	public void aFirstStartAsksForTheLanguageAndTheMenuFollowsIt()
	{
		Program.run(new StringReader("frames 60\n"));
		tap("Deutsch");
		tap("Tippen zum Starten . . .");
		play("frames 10");
		string menu = screen();
		Assert.Contains("\"Neues Spiel\"", menu);
		Assert.Contains("\"Spiel laden\"", menu);

		restart();
		Program.run(new StringReader("frames 60\n"));
		string opening = screen();
		Assert.Contains("Tippen zum Starten . . .", opening);
		Assert.DoesNotContain("Deutsch", opening);
	}

	/// <summary>
	/// A new user's job from the start: tap to begin, new game, the character creation panels in turn,
	/// the Intro scene with the chosen race, class and name, a save from the in-game menu; after quit
	/// and a fresh start the main menu's game list shows the save and loading it restores the player.
	/// </summary>
	[Fact]
	public void newUserCreatesACharacterSavesAndLoadsTheGameBackAfterAFreshStart()
	{
		playFile("start_newgame_save.txt");
		string log = output.ToString();
		Assert.Contains("Tap to begin . . .", log);
		Assert.Contains("\"New Game\"", log);
		Assert.Contains("\"Half-Elf Female\"", log);
		Assert.Contains("\"Mage\"", log);
		Assert.Contains("text \"Welcome to / ", log);
		Assert.Contains("\"Game Saved\"", log);
		Assert.Equal(GameConfig.INTRO_SCENE, Application.loadedLevelName);
		GameActor actor = PlayerDataMgr.instance.mainActor;
		Assert.Equal("Aria", actor.name);
		Assert.Equal("elfFemale", actor.modelId);
		Assert.Equal("Mage", actor.classId);
		Assert.True(actor.talentMgr.getTalentRank("fireball") > 0);
		Vector3 pos = actor.transform.position;
		Assert.Equal(2, Directory.GetFiles(saveDir, "*.sav").Length);

		// A fresh start of the program on the same save folder.
		restart();
		output.GetStringBuilder().Clear();
		playFile("start_loadgame.txt");
		log = output.ToString();
		Assert.Contains("\"Aria / Day 1, Noon\"", log);
		Assert.Contains("\"Aria / Day 1, Noon  (Auto Save)\"", log);
		Assert.Contains("\"Level 1 / Intro\"", log);
		Assert.Equal(GameConfig.INTRO_SCENE, Application.loadedLevelName);
		Assert.Equal(MyGameMgr.GlobalState.PLAY, MyGameMgr.globalState);
		actor = PlayerDataMgr.instance.mainActor;
		Assert.Equal("Aria", actor.name);
		Assert.Equal("elfFemale", actor.modelId);
		Assert.Equal("Mage", actor.classId);
		Assert.True(actor.talentMgr.getTalentRank("fireball") > 0);
		Assert.NotNull(PlayerDataMgr.instance.questMgr.getQuestInstance("Q0_main"));
		Assert.True(Vector3.Distance(pos, actor.transform.position) < 0.01f);
	}

	/// <summary>
	/// Whether the screen shows the player's Body in the main camera's view.
	/// </summary>
	bool mainCameraSeesBody()
	{
		return Regex.IsMatch(screen(), "^camera Main Camera .*\n(?:  .*\n)*?  Body \\d+ \\d+ \\d+ \\d+$", RegexOptions.Multiline);
	}

	[Fact]
	public void afterLoadGameTheMainCameraShowsThePlayerAndFollowsAWalk()
	{
		loadWorld();
		play("frames 30");
		GameState.saveGame(FileMgr.instance.getNewSaveFilename());
		restart();
		Program.run(new StringReader("frames 60\n"));
		tap("English");
		tap("Tap to begin . . .");
		tap("Load Game");
		tap("Player / Day 1, Noon");
		tap("Load");
		play("frames 300");
		Assert.Equal(MyGameMgr.GlobalState.PLAY, MyGameMgr.globalState);
		Assert.True(mainCameraSeesBody());

		Vector3 start = PlayerDataMgr.instance.mainActor.myTransform.position;
		Vector3 camStart = Camera.main.transform.position;
		for (int i = 0; i < 10; i++) {
			play("key W");
		}
		Vector3 walked = PlayerDataMgr.instance.mainActor.myTransform.position - start;
		Assert.True(walked.magnitude > 1.0f);
		Assert.True(mainCameraSeesBody());
		Assert.True(Vector3.Distance(walked, Camera.main.transform.position - camStart) < 0.1f);
	}

	/// <summary>
	/// Next on the class step before a class is chosen stays on the step; once one is chosen it goes on.
	/// </summary>
	[Fact]
	public void classNextWaitsForAChoiceThenGoesOn()
	{
		Program.run(new StringReader("frames 60"));
		tap("English");
		tap("Tap to begin . . .");
		tap("New Game");
		play("frames 120");
		tap("Half-Elf Female");
		tap("Next");

		tap("Next");
		Assert.DoesNotContain("Exception", output.ToString());
		tap("Mage");
		tap("Next");
		Assert.Equal("Mage", PlayerDataMgr.instance.mainActor.classId);
		Assert.DoesNotContain("\"Mage\"", screen());
	}

	/// <summary>
	/// The main menu's list of saves, opened, left and opened again, shows every save both times.
	/// </summary>
	[Fact]
	public void loadGameOpenedASecondTimeListsEverySaveAgain()
	{
		loadWorld();
		for (int i = 0; i < 3; i++) {
			GameState.saveGame(FileMgr.instance.getNewSaveFilename());
		}
		restart();
		Program.run(new StringReader("frames 60"));
		tap("English");
		tap("Tap to begin . . .");
		tap("Load Game");
		play("frames 10");
		Assert.Equal(3, Regex.Matches(screen(), "^  LoadGameList_ListEntry ", RegexOptions.Multiline).Count);

		tap("Back");
		tap("Load Game");
		play("frames 10");
		Assert.Equal(3, Regex.Matches(screen(), "^  LoadGameList_ListEntry ", RegexOptions.Multiline).Count);
	}

	/// <summary>
	/// Continuing after game over: a game is saved, the player dies, the game-over panel shows, and
	/// Continue loads the most recent save, with the player back alive where it was saved.
	/// </summary>
	[Fact]
	public void continuingAfterGameOverPutsThePlayerBackAsSaved()
	{
		GameActor actor = loadWorld();
		play("frames 30");
		Vector3 saved = actor.myTransform.position;
		GameState.saveGame(FileMgr.instance.getNewSaveFilename());
		actor.getCharacterController().Move(new Vector3(5, 0, 3));
		actor.setCurrentHealth(0);
		output.GetStringBuilder().Clear();
		play("frames 10", "screen");
		string log = output.ToString();
		Assert.Contains("text \"You have died.\"", log);
		Assert.Contains("text \"Continue\"", log);
		Assert.DoesNotContain("BtnAttack", log);

		// Continue
		play("tap 384 353", "frames 150");
		Assert.Equal(GameConfig.DEBUG_GAME_START_SCENE, Application.loadedLevelName);
		Assert.Equal(MyGameMgr.GlobalState.PLAY, MyGameMgr.globalState);
		Assert.False(actor.isDead);
		Assert.True(Vector3.Distance(saved, actor.myTransform.position) < 0.01f, "at " + actor.myTransform.position);
	}
}
