/*
 * Saves and restores a transform and a fixed set of user values through a GameDataMgr data table
 * keyed by persistId. PreLoadGame must run before PostLoadGame, because restoring the transform
 * uses the cached myTransform. PostLoadGame fetches the table and fills fields only if the table
 * existed before. PreSaveGameLate rewrites the table from the current fields. Numbers travel as
 * strings, so userDataInt1 = 5 is saved as "5" and parsed back.
 */
using System.Collections;

public class Persister : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Keys into the table's hashtable; position and rotation are stored as Vector3 values, the
	/// rest as strings.
	/// </summary>
	public static string PERSISTER_POSITION = "pos";
	public static string PERSISTER_ROTATION = "rot";
	public static string USER_FLOAT_1 = "f1";
	public static string USER_FLOAT_2 = "f2";
	public static string USER_INT_1 = "n1";
	public static string USER_INT_2 = "n2";
	public static string USER_INT_3 = "n3";
	public static string USER_STRING_1 = "s1";
	public static string USER_STRING_2 = "s2";

	public string persistId;
	
	public bool restoreTransform = false;
	public float userDataFloat1;
	public float userDataFloat2;
	public int userDataInt1;
	public int userDataInt2;
	public int userDataInt3;
	public string userData1;
	public string userData2;
	public bool dataRestored;

	/// <summary>
	/// Kept so that a setting made before the table exists is applied when PostLoadGame fetches it.
	/// </summary>
	private bool persistAlways = false;

	private DataTable dataTable;
	private UnityEngine.Transform myTransform;

	public void PreLoadGame()
	{
		myTransform = transform;
	}

	public void PostLoadGame()
	{
		// A null or empty id leaves dataTable null, so PreSaveGameLate then writes nothing.
		if (persistId == null)
			return;

		if (persistId == string.Empty)
			return;

		// hasDataTable is read before getDataTable so that dataRestored reflects the state before
		// that call.
		dataRestored = GameDataMgr.dataMgr.hasDataTable(persistId);
		dataTable = GameDataMgr.dataMgr.getDataTable(persistId, true);
		
		if (persistAlways)
			dataTable.persistent = persistAlways;
		
		if (!dataRestored)
			return;
		
		Hashtable ht = dataTable.getHashtable();
		
		if (restoreTransform)
		{
			// Rotation is read only when a position is present, since both are written together.
			if (ht[PERSISTER_POSITION] != null)
			{
				myTransform.position = (UnityEngine.Vector3)ht[PERSISTER_POSITION];
				myTransform.eulerAngles = (UnityEngine.Vector3)ht[PERSISTER_ROTATION];
			}
		}
		
		string str;
		
		str = (string)ht[USER_FLOAT_1];
		if (str != null)
			userDataFloat1 = System.Single.Parse(str);
		
		str = (string)ht[USER_FLOAT_2];
		if (str != null)
			userDataFloat2 = System.Single.Parse(str);
		
		str = (string)ht[USER_INT_1];
		if (str != null)
			userDataInt1 = int.Parse(str);
		
		str = (string)ht[USER_INT_2];
		if (str != null)
			userDataInt2 = int.Parse(str);
		
		str = (string)ht[USER_INT_3];
		if (str != null)
			userDataInt3 = int.Parse(str);
		
		userData1 = (string)ht[USER_STRING_1];
		
		userData2 = (string)ht[USER_STRING_2];
	}

	public void PreSaveGameLate()
	{
		if (dataTable == null)
			return;
		
		Hashtable ht = dataTable.getHashtable();
		// Cleared first, so keys not written this time do not survive from earlier saves, such as
		// position once restoreTransform is off.
		ht.Clear();
		
		if (restoreTransform)
		{
			ht[PERSISTER_POSITION] = myTransform.position;
			ht[PERSISTER_ROTATION] = myTransform.eulerAngles;
		}
		
		ht[USER_FLOAT_1] = userDataFloat1.ToString();
		ht[USER_FLOAT_2] = userDataFloat2.ToString();
		ht[USER_INT_1] = userDataInt1.ToString();
		ht[USER_INT_2] = userDataInt2.ToString();
		ht[USER_INT_3] = userDataInt3.ToString();
		ht[USER_STRING_1] = userData1;
		ht[USER_STRING_2] = userData2;
	}

	public void setPersistAlways(bool b)
	{
		persistAlways = b;
		if (dataTable != null)
		{
			dataTable.persistent = b;
		}
	}
}
