using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine state with its own save folder, and the printed output captured.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected string saveDir;
	protected StringWriter output = new StringWriter();
	private TextWriter oldOut;

	protected GameTest()
	{
		saveDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(saveDir);
		oldOut = Console.Out;
		Console.SetOut(output);
		restart();
	}

	/// <summary>
	/// A fresh start of the program on the same save folder.
	/// </summary>
	protected void restart()
	{
		Player.reset(saveDir);
		resetGameStatics();
	}

	/// <summary>
	/// The game keeps its state in statics, as a process of its own would start them: each test gets
	/// them fresh, every static field cleared and every static initializer run again.
	/// </summary>
	static void resetGameStatics()
	{
		foreach(Type type in typeof(Program).Assembly.GetTypes()) {
			if(type.IsGenericTypeDefinition) {
				continue;
			}
			foreach(FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if(!field.IsLiteral && !field.IsInitOnly) {
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
			}
		}
		foreach(Type type in typeof(Program).Assembly.GetTypes()) {
			if(!type.IsGenericTypeDefinition && type.TypeInitializer != null) {
				// TypeInitializer.Invoke does not run an initializer a second time; a call made in IL does.
				DynamicMethod rerun = new DynamicMethod("rerunTypeInitializer", null, Type.EmptyTypes, type.Module, true);
				rerun.GetILGenerator().Emit(OpCodes.Call, type.TypeInitializer);
				rerun.GetILGenerator().Emit(OpCodes.Ret);
				rerun.Invoke(null, null);
			}
		}
	}

	/// <summary>
	/// Loads the debug start world through the project's scene setup and gives the player's actor.
	/// </summary>
	protected GameActor loadWorld()
	{
		Player.sceneBuilder = SceneSetup.build;
		Application.LoadLevel(GameConfig.DEBUG_GAME_START_SCENE);
		Player.runFrames(3);
		GameActor actor = PlayerInterface.instance.currentActor;
		Assert.NotNull(actor);
		return actor;
	}

	/// <summary>
	/// An NPC as a spawner makes one, at pos in the loaded world: state manager, the NPC, then its
	/// controller, its CharacterController shaped as the player's (standing on its position) and its
	/// model the player's. configure sets what more it needs before it wakes (e.g. merchantLootDefId);
	/// it is then woken and given two frames.
	/// </summary>
	protected GameActorNpc placeNpc(string npcId, Vector3 pos, FactionMgr.FactionId faction, Action<GameActorNpc> configure = null)
	{
		GameObject obj = new GameObject(npcId);
		obj.SetActive(false);
		obj.layer = MyGameMgr.LAYER_ACTOR;
		obj.transform.position = pos;
		CharacterController cc = obj.AddComponent<CharacterController>();
		cc.radius = 0.25f;
		cc.height = 1.8f;
		cc.center = new Vector3(0, 0.9f, 0);
		obj.AddComponent<ActorStateMgr>();
		GameActorNpc npc = obj.AddComponent<GameActorNpc>();
		obj.AddComponent<ActorControllerDefault>();
		npc.npcId = npcId;
		npc.defaultModelId = PlayerInterface.instance.currentActor.defaultModelId;
		npc.primaryFaction = faction;
		if(configure != null) {
			configure(npc);
		}
		obj.SetActive(true);
		Player.runFrames(2);
		return npc;
	}

	/// <summary>
	/// Plays device commands as the start reads them, one a line.
	/// </summary>
	protected void play(params string[] commands)
	{
		foreach(string command in commands) {
			Program.runCommand(command);
		}
	}

	public virtual void Dispose()
	{
		Console.SetOut(oldOut);
		try { Directory.Delete(saveDir, true); } catch(IOException) {}
	}
}
