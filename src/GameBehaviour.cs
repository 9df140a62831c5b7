/*
 * Base class for objects driven by GameMgr: the manager calls these virtual hooks for init levels,
 * interval updates, per-frame updates, ticks, pause, save, load and scene changes, and OnDestroy
 * removes the object from its lists.
 */
using UnityEngine;

public class GameBehaviour : MonoBehaviour
{
	public enum InitLevel
	{
		ZERO,			// lowest order of precedence
		ONE,
		TWO,
		THREE,
	}
	
	/// <summary>
	/// Read by GameMgr: onUpdate fires once timeUpdateElapsed reaches updateInterval, and an
	/// interval of zero disables it.
	/// </summary>
	public float updateInterval { get; set; }
	public float timeUpdateElapsed { get; set; }
	public bool updateFrame { get; set; }
	
	public virtual void onGameInit(InitLevel initLevel) {}
	public virtual void onUpdate() {}
	public virtual void onFrame() {}
	public virtual void onGamePause() {}
	public virtual void onGameUnpause() {}
	public virtual void onGameTick() {}
	public virtual void onGameSave() {}
	public virtual void onGameLoad() {}
	public virtual void onSceneChange() {}
	
	public virtual bool isPersistent()
	{
		return false;
	}
	
	/// <summary>
	/// Callers check isPersistent first, since the cast throws for other behaviours.
	/// </summary>
	public GameBehaviourPersistent asPersistent()
	{
		return (GameBehaviourPersistent)this;
	}

	void OnDestroy()
	{
		GameMgr.unregisterGameBehaviour(this);
	}
}
