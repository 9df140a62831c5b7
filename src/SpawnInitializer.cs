/*
 * Base spawn hook whose onSpawn does nothing until a subclass overrides it.
 */
using UnityEngine;

public class SpawnInitializer : MonoBehaviour 
{

	public virtual void	onSpawn(GameActorNpc actorNpc)
	{

	}
}
