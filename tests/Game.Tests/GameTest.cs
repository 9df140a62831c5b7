using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Text.RegularExpressions;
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
		addActorController(obj);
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
	/// An NPC's CharacterController shaped as the player's, standing on the object's position.
	/// </summary>
	protected static CharacterController addActorController(GameObject obj)
	{
		CharacterController cc = obj.AddComponent<CharacterController>();
		cc.radius = 0.25f;
		cc.height = 1.8f;
		cc.center = new Vector3(0, 0.9f, 0);
		return cc;
	}

	/// <summary>
	/// An inactive object at pos: its components wake when the caller activates it, after their fields are set,
	/// as a loaded scene's objects do.
	/// </summary>
	protected static GameObject placeObject(string name, Vector3 pos)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = pos;
		return go;
	}

	/// <summary>
	/// An inactive object standing just in front of the player's actor with a box collider of this size,
	/// on the layer of what the player activates: SwipeLook shows the WorldIcon over it, and a tap there
	/// (tap("WorldIcon")) activates it.
	/// </summary>
	protected static GameObject placeActivatable(string name, Vector3 size)
	{
		Transform player = PlayerInterface.instance.currentActor.myTransform;
		GameObject go = placeObject(name, player.position + player.forward + Vector3.up * size.y / 2);
		go.layer = MyGameMgr.LAYER_ACTIVATABLE;
		go.AddComponent<BoxCollider>().size = size;
		return go;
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

	/// <summary>
	/// Adds a component with its fields as a scene file gives them: arrays, strings and [Serializable] classes
	/// are never null; [NonSerialized] fields are left as the engine leaves them.
	/// </summary>
	protected static T place<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		for (Type t = typeof(T); t != typeof(MonoBehaviour); t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
				Type ft = f.FieldType;
				if (f.IsInitOnly || f.IsNotSerialized || f.GetValue(c) != null) {
					continue;
				}
				if (ft.IsArray) {
					f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				} else if (ft == typeof(string)) {
					f.SetValue(c, "");
				} else if (ft.IsSerializable && !ft.IsAbstract && !typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null) {
					f.SetValue(c, Activator.CreateInstance(ft));
				}
			}
		}
		return c;
	}

	/// <summary>
	/// Taps the centre of the first element that `screen` prints with this text (or this name).
	/// </summary>
	protected void tap(string label)
	{
		output.GetStringBuilder().Clear();
		play("screen");
		string screen = output.ToString();
		Match m = Regex.Match(screen, "^  (?:text \" *" + Regex.Escape(label) + " *\"|" + Regex.Escape(label) + ") (\\d+) (\\d+) (\\d+) (\\d+)$", RegexOptions.Multiline);
		Assert.True(m.Success, label + " is not on the screen:\n" + screen);
		int x = int.Parse(m.Groups[1].Value) + int.Parse(m.Groups[3].Value) / 2;
		int y = int.Parse(m.Groups[2].Value) + int.Parse(m.Groups[4].Value) / 2;
		play("tap " + x + " " + y, "frames 3");
	}

	/// <summary>
	/// Taps the actor where the main camera shows it, a unit above its feet.
	/// </summary>
	protected void tap(GameActor actor)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(actor.myTransform.position + Vector3.up);
		play("tap " + (int)p.x + " " + (int)p.y, "frames 3");
	}

	protected string screen()
	{
		output.GetStringBuilder().Clear();
		play("screen");
		return output.ToString();
	}

	public virtual void Dispose()
	{
		Console.SetOut(oldOut);
		try { Directory.Delete(saveDir, true); } catch(IOException) {}
	}
}
