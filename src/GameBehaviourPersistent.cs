/*
 * Gives a GameBehaviour a stable ID and uses it as the key for its data table in GameDataMgr.
 */
using UnityEngine;

public class GameBehaviourPersistent : GameBehaviour
{
	public static string ID_PREFIX = string.Empty;

	protected string m_Id = null;
	
	public string ID
	{
		get
		{
			// Generated once on first read and then cached, so moving the object later does not
			// change it.
			if(m_Id == null)
			{
				m_Id = generateID();
			}
			return m_Id;
		}
		set
		{
			m_Id = value;
		}
	}
	
	public virtual string generateID()
	{
		// For example, "Chest" at (1.23, 0, 5) with identity rotation in scene "Level1" gives
		// "Level1_Chest_(1.2, 0.0, 5.0)_(0.0, 0.0, 0.0, 1.0)".
		string id = ID_PREFIX+Application.loadedLevelName+"_"+gameObject.name+"_"+transform.position.ToString("F1")+"_"+transform.rotation.ToString("F1");
		return id;
	}

	public bool hasDataTable()
	{
		return GameDataMgr.dataMgr.hasDataTable(ID);
	}
	
	public override bool isPersistent()
	{
		return true;
	}

	public DataTable getDataTable()
	{
		return GameDataMgr.dataMgr.getDataTable(ID, true);
	}
	
	public void removeDataTable()
	{
		GameDataMgr.dataMgr.removeDataTable(ID);
	}
}
