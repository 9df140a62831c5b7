using UnityEngine;

/// <summary>
/// A component told whenever any GameEffectMgr gains or loses an effect; it checks for itself
/// whether the manager is the one it shows.
/// </summary>
public class GameEffectListener : MonoBehaviour
{
	public virtual void onGameEffectChange(GameEffectMgr gameEffectMgr)
	{
	}
}
