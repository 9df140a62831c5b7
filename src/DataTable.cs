using System.Collections;
using UnityEngine;

/// <summary>
/// A named set of typed values kept in the game's data (DataMgr) and written to save games.
/// Values are stored as the types FileWriteStream.writePropertyTable knows (null, string, int,
/// float, Vector2, Vector3, DataStringList, byte[]); a bool is kept as an int of 0 or 1.
/// Tables are persistent unless marked otherwise: GameState.saveGame drops every table whose
/// persistent flag is false before writing.
/// </summary>
public class DataTable
{
	// Type tags of the saved property table. Their values are part of the save format.
	public const byte TYPE_DATA_STRING_NULL = 0;
	public const byte TYPE_STRING = 1;
	public const byte TYPE_INT = 2;
	public const byte TYPE_FLOAT = 3;
	public const byte TYPE_VECTOR3 = 4;
	public const byte TYPE_VECTOR2 = 5;
	public const byte TYPE_DATA_STRING_LIST = 6;
	public const byte TYPE_BYTE_ARRAY = 7;

	public bool persistent = true;

	protected Hashtable ht;

	public DataTable()
	{
		ht = new Hashtable();
	}

	/// <summary>
	/// Wraps the table read from a save; it is used as is, not copied.
	/// </summary>
	public DataTable(Hashtable ht, bool persistent)
	{
		this.ht = (ht != null) ? ht : new Hashtable();
		this.persistent = persistent;
	}

	/// <summary>
	/// The live table, so callers may read and write entries directly (Persister does).
	/// </summary>
	public Hashtable getHashtable()
	{
		return ht;
	}

	public bool hasKey(string key)
	{
		return ht.ContainsKey(key);
	}

	public void clear()
	{
		ht.Clear();
	}

	// string ----------------------------------------

	public string getString(string key)
	{
		return getString(key, null);
	}

	/// <summary>
	/// A number stored under the key comes back as its text; a missing key gives the default.
	/// </summary>
	public string getString(string key, string defaultVal)
	{
		if (!ht.ContainsKey(key))
		{
			return defaultVal;
		}
		object o = ht[key];
		if (o == null)
		{
			return null;
		}
		if (o is string)
		{
			return (string)o;
		}
		return o.ToString();
	}

	public void setString(string key, string val)
	{
		ht[key] = val;
	}

	// int -------------------------------------------

	public int getInt(string key)
	{
		return getInt(key, 0);
	}

	/// <summary>
	/// A float is truncated and a numeric string parsed; anything else gives the default.
	/// </summary>
	public int getInt(string key, int defaultVal)
	{
		object o = ht[key];
		if (o is int)
		{
			return (int)o;
		}
		if (o is float)
		{
			return (int)(float)o;
		}
		int n;
		if (o is string && int.TryParse((string)o, out n))
		{
			return n;
		}
		return defaultVal;
	}

	public void setInt(string key, int val)
	{
		ht[key] = val;
	}

	// float -----------------------------------------

	public float getFloat(string key)
	{
		return getFloat(key, 0f);
	}

	public float getFloat(string key, float defaultVal)
	{
		object o = ht[key];
		if (o is float)
		{
			return (float)o;
		}
		if (o is int)
		{
			return (int)o;
		}
		float f;
		if (o is string && float.TryParse((string)o, out f))
		{
			return f;
		}
		return defaultVal;
	}

	public void setFloat(string key, float val)
	{
		ht[key] = val;
	}

	// bool ------------------------------------------

	public bool getBool(string key)
	{
		return getBool(key, false);
	}

	/// <summary>
	/// Stored as an int: any nonzero value is true.
	/// </summary>
	public bool getBool(string key, bool defaultVal)
	{
		object o = ht[key];
		if (o is int)
		{
			return (int)o != 0;
		}
		bool b;
		if (o is string && bool.TryParse((string)o, out b))
		{
			return b;
		}
		return defaultVal;
	}

	public void setBool(string key, bool val)
	{
		ht[key] = val ? 1 : 0;
	}

	// vectors ---------------------------------------

	public Vector2 getVector2(string key)
	{
		return getVector2(key, Vector2.zero);
	}

	public Vector2 getVector2(string key, Vector2 defaultVal)
	{
		object o = ht[key];
		if (o is Vector2)
		{
			return (Vector2)o;
		}
		return defaultVal;
	}

	public void setVector2(string key, Vector2 val)
	{
		ht[key] = val;
	}

	public Vector3 getVector3(string key)
	{
		return getVector3(key, Vector3.zero);
	}

	public Vector3 getVector3(string key, Vector3 defaultVal)
	{
		object o = ht[key];
		if (o is Vector3)
		{
			return (Vector3)o;
		}
		return defaultVal;
	}

	public void setVector3(string key, Vector3 val)
	{
		ht[key] = val;
	}

	// byte array ------------------------------------

	/// <summary>
	/// Null when missing or stored as null.
	/// </summary>
	public byte[] getByteArray(string key)
	{
		return ht[key] as byte[];
	}

	public void setByteArray(string key, byte[] val)
	{
		ht[key] = val;
	}

	// string list -----------------------------------

	/// <summary>
	/// A missing list reads as a new empty one, so callers can enumerate it straight away.
	/// </summary>
	public DataStringList getDataStringList(string key)
	{
		DataStringList list = ht[key] as DataStringList;
		if (list == null)
		{
			return new DataStringList();
		}
		return list;
	}

	public void setDataStringList(string key, DataStringList val)
	{
		ht[key] = val;
	}
}
