/*
 * Stores any object in PlayerPrefs under a key as Base64 text of its BinaryFormatter bytes, and
 * turns it back again. Load returns null when the key is missing or holds an empty string. One
 * static formatter is shared by both calls.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;

public class PlayerPrefsSerializer
{
	public static BinaryFormatter bf = new BinaryFormatter();
	
	public static void Save(string prefKey, object serializableObject)
	{
		MemoryStream stream = new MemoryStream();
		bf.Serialize(stream, serializableObject);
		
		string s = Convert.ToBase64String(stream.ToArray());
		PlayerPrefs.SetString(prefKey, s);
	}
	
	public static object Load(string prefKey)
	{
	    string s = PlayerPrefs.GetString(prefKey, string.Empty);
	    if(s == string.Empty)
	        return null;
	    
	    MemoryStream stream = new MemoryStream(Convert.FromBase64String(s));
	    return bf.Deserialize(stream);
	}
}
