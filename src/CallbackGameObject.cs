using UnityEngine;

/// <summary>
/// A call about one object, run later by GameMgr.invokeCallbackGameObject.
/// </summary>
public delegate void CallbackGameObject(GameObject obj);
