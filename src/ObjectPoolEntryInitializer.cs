using UnityEngine;

/// <summary>
/// Set on an ObjectPool (or ObjectPoolTemp) to prepare each new instance the pool creates.
/// </summary>
public interface ObjectPoolEntryInitializer
{
	void initPoolObject(GameObject obj);
}
