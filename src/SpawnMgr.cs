/*
 * Holds spawn bookkeeping and hour-based time windows that report whether the current game hour
 * falls inside them.
 */
using UnityEngine;

public class SpawnInfo
{
	public string	id;
	public int		spawnIndex;
	public GameActorNpc		npc;
}

[System.Serializable]
public class TimeWindow
{
	public int				startHour;
	public int				endHour;
	public Transform		tEnter, tExit;
	protected int scratch;

	public bool isActive()
	{
		if (startHour == endHour)
			return true;
		
		// A window whose end comes before its start wraps past midnight: start 22 and end 6 is
		// active from hour 22 through hour 5.
		if (endHour < startHour)
		{
			scratch = MyGameMgr.getGameHour(MyGameMgr.gameTick);
			if (scratch >= startHour || scratch < endHour)
				return true;
			else
				return false;
			
		}
		
		if (MyGameMgr.getGameHour(MyGameMgr.gameTick) >= startHour && MyGameMgr.getGameHour(MyGameMgr.gameTick) < endHour)
			return true;
		
		return false;
	}


}
