// Part of the stand-in for the Unity engine (the engine cannot be had here): the "Unity player" loop that runs
// frames, sends the script messages in Unity's order, resumes coroutines and Invokes, destroys objects at the
// end of the frame and loads levels through the project's scene setup.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		/// <summary>Seconds of a frame before Time.timeScale.</summary>
		public const float FRAME_TIME = 1f / 30f;

		/// <summary>The project's scene setup: builds the scene of that name (called by LoadLevel once the old
		/// scene's objects are gone). As with a scene file, Awake and OnEnable of what it makes are sent when it
		/// returns, so it may wire fields between objects in any order.</summary>
		public static Action<string> sceneBuilder;

		/// <summary>Set by Application.Quit.</summary>
		public static bool quitRequested;

		/// <summary>Raised at the start of every frame (simulated input advances here).</summary>
		public static event Action beforeFrame;

		/// <summary>Raised after the FixedUpdate pass (physics sends trigger messages here).</summary>
		public static event Action afterFixedUpdate;

		/// <summary>Raised after the Update pass and coroutines, before LateUpdate (animators send OnAnimatorMove here).</summary>
		public static event Action afterUpdate;

		/// <summary>Raised at the end of reset: engine parts clear their own state.</summary>
		public static event Action onReset;

		private static readonly List<GameObject> objects = new List<GameObject>();
		private static int deadObjects;
		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static int deadBehaviours;
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<Invocation> invokes = new List<Invocation>();
		private static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		private static string pendingLevel;
		private static AsyncOperation pendingOperation;

		private class Invocation
		{
			public MonoBehaviour owner;
			public string methodName;
			public float dueTime;
			public float repeatRate;
			public bool cancelled;
		}

		// ---- the loop ----

		/// <summary>Runs n frames (stops early if Application.Quit is called).</summary>
		public static void runFrames(int n)
		{
			for(int i = 0; i < n && !quitRequested; i++) {
				step();
			}
		}

		/// <summary>Runs one frame.</summary>
		public static void step()
		{
			inFrame = true;
			try {
				runFrame();
			} finally {
				inFrame = false;
			}
		}

		private static bool inFrame;
		private static bool quitSent;

		private static void runFrame()
		{
			Time.advance(FRAME_TIME);
			if(beforeFrame != null) {
				beforeFrame();
			}
			runStarts();
			if(Time.deltaTime > 0f) {
				foreach(MonoBehaviour b in liveBehaviours()) {
					if(b.started && b.isActiveAndEnabled) {
						Messages.call(b, "FixedUpdate");
					}
				}
				if(afterFixedUpdate != null) {
					afterFixedUpdate();
				}
			}
			foreach(MonoBehaviour b in liveBehaviours()) {
				if(b.started && b.isActiveAndEnabled) {
					Messages.call(b, "Update");
				}
			}
			runCoroutines(false);
			runInvokes();
			if(afterUpdate != null) {
				afterUpdate();
			}
			foreach(MonoBehaviour b in liveBehaviours()) {
				if(b.started && b.isActiveAndEnabled) {
					Messages.call(b, "LateUpdate");
				}
			}
			endOfFrame();
		}

		private static void runStarts()
		{
			bool any = true;
			while(any) {
				any = false;
				foreach(MonoBehaviour b in liveBehaviours()) {
					if(!b.started && b.awoken && b.isActiveAndEnabled) {
						b.started = true;
						any = true;
						Messages.call(b, "Start");
					}
				}
			}
		}

		private static MonoBehaviour[] liveBehaviours()
		{
			if(deadBehaviours > 0) {
				behaviours.RemoveAll(b => b.destroyed);
				deadBehaviours = 0;
			}
			return behaviours.ToArray();
		}

		private static void runCoroutines(bool endOfFrame)
		{
			coroutines.RemoveAll(c => c.done);
			foreach(Coroutine c in coroutines.ToArray()) {
				if(c.done) {
					continue;
				}
				if(c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) {
					c.stop();
					continue;
				}
				if(endOfFrame ? c.atEndOfFrame : c.ready()) {
					c.step();
				}
			}
		}

		private static void runInvokes()
		{
			foreach(Invocation inv in invokes.ToArray()) {
				if(inv.cancelled) {
					continue;
				}
				if(inv.owner.destroyed) {
					inv.cancelled = true;
					continue;
				}
				if(Time.time < inv.dueTime) {
					continue;
				}
				if(inv.repeatRate > 0f) {
					inv.dueTime += inv.repeatRate;
				} else {
					inv.cancelled = true;
				}
				if(!Messages.call(inv.owner, inv.methodName)) {
					Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.methodName + " couldn't be called.");
				}
			}
			invokes.RemoveAll(i => i.cancelled);
		}

		private static void endOfFrame()
		{
			runCoroutines(true);
			destroyDue();
			if(quitRequested && !quitSent) {
				sendApplicationQuit();
			}
			if(pendingLevel != null) {
				string level = pendingLevel;
				AsyncOperation op = pendingOperation;
				pendingLevel = null;
				pendingOperation = null;
				loadLevelNow(level);
				if(op != null) {
					op.finished = true;
				}
				destroyDue();
			}
		}

		private static void destroyDue()
		{
			bool any = true;
			while(any) {
				any = false;
				for(int i = 0; i < pendingDestroys.Count; i++) {
					KeyValuePair<Object, float> p = pendingDestroys[i];
					if(p.Value <= Time.time) {
						pendingDestroys.RemoveAt(i);
						i--;
						any = true;
						if(!p.Key.destroyed) {
							p.Key.destroyNow();
						}
					}
				}
			}
		}

		// ---- levels ----

		internal static void requestLevel(string name, AsyncOperation op)
		{
			if(pendingOperation != null && pendingOperation != op) {
				pendingOperation.finished = true;
			}
			pendingLevel = name;
			pendingOperation = op;
		}

		private static void loadLevelNow(string name)
		{
			foreach(GameObject go in sceneObjects()) {
				if(!go.destroyed && ReferenceEquals(go.transform.parent, null) && !go.keptOnLoad && !go.isAsset) {
					go.destroyNow();
				}
			}
			Application.setLoadedLevel(name);
			if(sceneBuilder != null) {
				// As when Unity loads a scene file: every object of the scene exists before any Awake.
				building = true;
				try {
					sceneBuilder(name);
				} catch(Exception e) {
					Debug.LogException(e);
				} finally {
					building = false;
				}
				foreach(GameObject go in sceneObjects()) {
					if(go.activeInHierarchy) {
						foreach(Component c in go.componentList.ToArray()) {
							if(!c.destroyed && go.activeInHierarchy) {
								sendAwakeEnable(c);
							}
						}
					}
				}
			} else {
				Debug.Log("Scene " + name + " is unknown (no scene setup): loaded empty");
			}
			// The scripts that take the level's index never read it: they are handed 0.
			foreach(MonoBehaviour b in liveBehaviours()) {
				if(!b.destroyed && b.gameObject.activeInHierarchy) {
					Messages.call(b, "OnLevelWasLoaded", 0, true);
				}
			}
		}

		/// <summary>Sends OnApplicationPause(paused) to every script on an active object.</summary>
		public static void sendApplicationPause(bool paused)
		{
			foreach(MonoBehaviour b in liveBehaviours()) {
				if(!b.destroyed && b.gameObject.activeInHierarchy) {
					Messages.call(b, "OnApplicationPause", paused, true);
				}
			}
		}

		/// <summary>Application.Quit: OnApplicationQuit is sent at the end of the frame (at once outside a frame).</summary>
		internal static void requestQuit()
		{
			if(quitRequested) {
				return;
			}
			quitRequested = true;
			if(!inFrame) {
				sendApplicationQuit();
			}
		}

		/// <summary>Sends OnApplicationQuit to every script on an active object.</summary>
		public static void sendApplicationQuit()
		{
			quitSent = true;
			foreach(MonoBehaviour b in liveBehaviours()) {
				if(!b.destroyed && b.gameObject.activeInHierarchy) {
					Messages.call(b, "OnApplicationQuit");
				}
			}
		}

		// ---- reset (tests) ----

		/// <summary>Forgets every object and all engine state, as a fresh start of the program with that save
		/// folder; no messages are sent to the objects that go.</summary>
		public static void reset(string persistentDataPath)
		{
			foreach(GameObject go in objects.ToArray()) {
				foreach(Component c in go.componentList) {
					c.destroyed = true;
				}
				go.destroyed = true;
			}
			foreach(ScriptableObject so in ScriptableObject.living) {
				so.destroyed = true;
			}
			ScriptableObject.living.Clear();
			objects.Clear();
			deadObjects = 0;
			behaviours.Clear();
			deadBehaviours = 0;
			coroutines.Clear();
			invokes.Clear();
			pendingDestroys.Clear();
			pendingLevel = null;
			pendingOperation = null;
			quitRequested = false;
			quitSent = false;
			building = false;
			Time.reset();
			Debug.reset();
			Application.reset(persistentDataPath);
			PlayerPrefs.reset();
			Resources.reset();
			Screen.reset();
			QualitySettings.reset();
			if(onReset != null) {
				onReset();
			}
		}

		// ---- bookkeeping used by the object model ----

		internal static void registerObject(GameObject go)
		{
			objects.Add(go);
		}

		internal static void unregisterObject(GameObject go)
		{
			deadObjects++;
		}

		/// <summary>Every living GameObject (prefabs made in code too), in order of creation.</summary>
		internal static GameObject[] sceneObjects()
		{
			if(deadObjects > 0) {
				objects.RemoveAll(o => o.destroyed);
				deadObjects = 0;
			}
			return objects.ToArray();
		}

		/// <summary>A new script joins the Update order (messages start once its object is active).</summary>
		internal static void registerBehaviour(MonoBehaviour mb)
		{
			behaviours.Add(mb);
		}

		internal static void componentAdded(Component c)
		{
			if(c.gameObject.activeInHierarchy) {
				c.gameObject.activeSent = true;
				sendAwakeEnable(c);
			}
		}

		/// <summary>After an object's own active flag or its parent changed: OnEnable/Awake or OnDisable for
		/// everything under it whose active state changed.</summary>
		internal static void refreshActivation(GameObject go)
		{
			foreach(Transform t in go.transform.subtree()) {
				GameObject g = t.gameObject;
				if(g.destroyed) {
					continue;
				}
				bool now = g.activeInHierarchy;
				if(now == g.activeSent) {
					continue;
				}
				g.activeSent = now;
				foreach(Component c in g.componentList.ToArray()) {
					if(c.destroyed) {
						continue;
					}
					if(now) {
						if(!g.activeInHierarchy) {
							break;
						}
						sendAwakeEnable(c);
					} else {
						sendDisable(c);
						MonoBehaviour mb = c as MonoBehaviour;
						if(mb != null) {
							stopCoroutines(mb, x => true);
						}
					}
				}
			}
		}

		/// <summary>The scene setup is building a scene: Awake and OnEnable wait until it is done.</summary>
		private static bool building;

		private static void sendAwakeEnable(Component c)
		{
			Behaviour b = c as Behaviour;
			if(b == null || building) {
				return;
			}
			if(!b.awoken) {
				b.awoken = true;
				Messages.call(b, "Awake");
				if(b.destroyed || !b.gameObject.activeInHierarchy) {
					return;
				}
			}
			if(b.enabled) {
				sendEnable(b);
			}
		}

		internal static void sendEnable(Behaviour b)
		{
			if(!b.enableSent) {
				b.enableSent = true;
				Messages.call(b, "OnEnable");
			}
		}

		internal static void sendDisable(Component c)
		{
			Behaviour b = c as Behaviour;
			if(b != null && b.enableSent) {
				b.enableSent = false;
				Messages.call(b, "OnDisable");
			}
		}

		/// <summary>OnDestroy (for scripts that were awake), then its coroutines and Invokes end.</summary>
		internal static void sendDestroy(Component c)
		{
			Behaviour b = c as Behaviour;
			if(b != null && b.awoken && !b.destroyed) {
				Messages.call(b, "OnDestroy");
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if(mb != null) {
				stopCoroutines(mb, x => true);
				cancelInvokes(mb, null);
				deadBehaviours++;
			}
		}

		internal static void scheduleDestroy(Object obj, float delay)
		{
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
		}

		internal static void addCoroutine(Coroutine c)
		{
			coroutines.Add(c);
		}

		internal static void stopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach(Coroutine c in coroutines) {
				if(c.owner == (object)owner && !c.done && which(c)) {
					c.stop();
				}
			}
		}

		internal static void addInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
		{
			Invocation inv = new Invocation();
			inv.owner = owner;
			inv.methodName = methodName;
			inv.dueTime = Time.time + time;
			inv.repeatRate = repeatRate;
			invokes.Add(inv);
		}

		internal static void cancelInvokes(MonoBehaviour owner, string methodName)
		{
			foreach(Invocation inv in invokes) {
				if(inv.owner == (object)owner && (methodName == null || inv.methodName == methodName)) {
					inv.cancelled = true;
				}
			}
		}

		private static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

		/// <summary>The class of that name (short or full) among the loaded assemblies, the game's first.</summary>
		internal static Type findType(string name)
		{
			Type found;
			if(typeCache.TryGetValue(name, out found)) {
				return found;
			}
			// The game's assemblies (those built against this engine) first, then the engine, then the rest.
			List<Assembly> assemblies = new List<Assembly>();
			Assembly engine = typeof(Player).Assembly;
			string engineName = engine.GetName().Name;
			Assembly[] loaded = AppDomain.CurrentDomain.GetAssemblies();
			foreach(Assembly a in loaded) {
				if(a.IsDynamic || a == engine) {
					continue;
				}
				foreach(AssemblyName r in a.GetReferencedAssemblies()) {
					if(r.Name == engineName) {
						assemblies.Add(a);
						break;
					}
				}
			}
			assemblies.Add(engine);
			foreach(Assembly a in loaded) {
				if(!assemblies.Contains(a)) {
					assemblies.Add(a);
				}
			}
			foreach(Assembly a in assemblies) {
				if(a.IsDynamic) {
					continue;
				}
				Type t = a.GetType(name, false);
				if(t != null) {
					found = t;
					break;
				}
				Type[] types;
				try {
					types = a.GetTypes();
				} catch(ReflectionTypeLoadException e) {
					types = e.Types;
				}
				foreach(Type x in types) {
					if(x != null && x.Name == name && !x.IsNested) {
						found = x;
						break;
					}
				}
				if(found != null) {
					break;
				}
			}
			if(found != null) {
				typeCache[name] = found;
			}
			return found;
		}
	}
}
