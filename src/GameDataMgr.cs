/*
 * Creates the shared DataMgr on Awake and exposes it statically for saving and loading.
 */
using UnityEngine;

public class GameDataMgr : MonoBehaviour {
	
	public static DataMgr dataMgr;

	public GameDataMgr()
	{
	
	}

	void Awake()
	{
		dataMgr = new DataMgr();
	}
}
