/*
 * Keeps a map of named DataTable objects. It restores the map from a read stream and writes it
 * back in the same layout: a table count, then for each table its name, a persistent flag and its
 * property table. Lookups return null for a missing name unless asked to create one.
 * clearNonPersistentData drops only tables whose flag is false.
 */
using System.Collections;
using System.Collections.Generic;

public class DataMgr
{
	// Generic string data store -------------------------
	public Dictionary<string,DataTable> htDataTable = new Dictionary<string, DataTable>();
	
	public DataMgr()
	{
	}
	
	public void loadFromStream(FileReadStream stm)
	{
		// Generic string data -----------------------
		// Number of Data Tables
		int numDataTables = stm.readInt();
		for (int i=0; i<numDataTables; i++)
		{
			// For each table --
			// Get the table name
			string tableId = stm.readString();
			// Persistent?
			bool persistent = stm.readBool();
			// Get the data
			Hashtable ht = stm.readPropertyTable();
			// Store a new Data Table object
			htDataTable[tableId] = new DataTable(ht, persistent);
		}
	}
	
	public void saveToStream(FileWriteStream stm)
	{
		// Generic string data -----
		// Write number of Data Tables
		int numDataTables = htDataTable.Count;
		// The count goes first so loadFromStream knows how many entries follow; the name, flag and
		// table order per entry must match its reads.
		stm.writeInt(numDataTables);
		
		IDictionaryEnumerator ie = (IDictionaryEnumerator)htDataTable.GetEnumerator();
		while (ie.MoveNext())
		{
			string tableId = (string)ie.Key;
			DataTable dt = (DataTable)ie.Value;
			
			// Write table name
			stm.writeString(tableId);
			// Persistent?
			stm.writeBool(dt.persistent);
			// Write table data
			stm.writePropertyTable(dt.getHashtable());
		}
	}
	
	public DataTable getDataTable(string tableId)
	{
		return getDataTable(tableId, false);
	}
	
	public DataTable getDataTable(string tableId, bool create)
	{
		DataTable dt = null;
		// Without create a missing id yields null; with create true a new empty table is added and
		// returned.
		if (htDataTable.TryGetValue(tableId, out dt) == false)
		{
			if (create == true)
			{
				dt = createDataTable(tableId);
			}			
		}
		return dt;
	}
	
	public DataTable createDataTable(string tableId)
	{
		DataTable dt = new DataTable();
		// Add throws if the id already exists, so callers should check hasDataTable first;
		// getDataTable calls this only after a failed lookup.
		htDataTable.Add(tableId, dt);
		return dt;
	}
	
	public void removeDataTable(string tableId)
	{
		htDataTable.Remove(tableId);
	}
	
	public bool hasDataTable(string tableId)
	{
		if (getDataTable(tableId) != null)
		{
			return true;
		}
		return false;
	}
	
	public void clearAllData()
	{
		htDataTable.Clear();
	}
	
	public void clearNonPersistentData()
	{
		// Ids are gathered first and removed after the loop, because removing from a Dictionary
		// while enumerating it invalidates the enumerator.
		List<string> list = new List<string>();
		
		IDictionaryEnumerator ie = (IDictionaryEnumerator)htDataTable.GetEnumerator();
		while (ie.MoveNext())
		{
			string tableId = (string)ie.Key;
			DataTable dt = (DataTable)ie.Value;
			if (dt.persistent == false)
			{
				list.Add(tableId);
			}
		}
		
		foreach (string tableId in list)
		{
			this.removeDataTable(tableId);
		}
		
		list.Clear();
		
	}
	
}
