/*
 * Empty virtual hooks that subclasses override for retrieve and return.
 */
using UnityEngine;

public class PoolObject : MonoBehaviour
{
	public virtual void OnRetrieve()
	{
	}

	public virtual void OnReturn()
	{
	}
	
}
