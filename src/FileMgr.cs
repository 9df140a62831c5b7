/*
 * Manages save files under the persistent data path. Awake sets the singleton, makes sure the save
 * directory exists and loads definitions. Listing finds every file with the save extension and
 * sorts them newest first. It reads each file's game description through GameState, one file per
 * frame, and hands the valid results to a handler. Loading one file reads it on a thread pool
 * thread while a coroutine polls for completion for up to ten seconds. Saving turns a
 * FileWriteStream's MemoryStream into bytes written to disk in one call.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One entry per file; the thread reader sets isValid, which is what the polling coroutine waits
/// for.
/// </summary>
public class FileMgrResult
{
	public bool isValid;
	public string filename;
	public string desc;
	public DateTime timestamp;
	public FileReadStream stream;
	public byte[] bytes;
}

public class FileMgr : MonoBehaviour
{
	public static FileMgr instance; // single instance of FileMgr
	public static string FILE_EXT = ".sav";
	/// <summary>
	/// Appended directly to the persistent path, so when empty the saves sit in that folder itself;
	/// a non-empty value needs a leading separator.
	/// </summary>
	public static string DIR_HOME = string.Empty;
	public static string userDataPath;
	public static bool iCloudAvailable;
	
	public string lastFileSaved = null;
	
	/// <summary>
	/// Sorts newer files first: it returns -1 when f1 was written at or after f2, and never 0. For
	/// example, if f1 is newer than f2 the result is -1 and f1 comes first.
	/// </summary>
	public static int CompareFileInfo(FileInfo f1, FileInfo f2)
	{
		if (f1.LastWriteTime >= f2.LastWriteTime)
		{
			return -1;
		}
		return 1;
	}
	
	void Awake()
	{
		instance = this;
		
		// Must be set before init, which builds the local directory from it.
		userDataPath = Application.persistentDataPath;
		Debug.Log("Persistent Data path: " + userDataPath);
		init();
	}
	
	protected void init()
	{
		iCloudAvailable = false;
		
		if (Directory.Exists(getLocalDir()) == false)
		{
			Directory.CreateDirectory(getLocalDir());
		}
		
		DefinitionLoader.loadDefinitions();
	}
	
	public string getLocalDir()
	{
		return userDataPath + DIR_HOME;
	}
	
	public string getLocalFilename(string s)
	{
		return getLocalDir() + "/" + s;
	}
	
	public string getAutoSaveFilename()
	{
		return "autosave" + FILE_EXT;
	}
	
	public string getNewSaveFilename()
	{
		// A new GUID per call gives each new save its own file name.
		return Guid.NewGuid().ToString() + FILE_EXT;
	}


	
	public void getFilesAsync(FileMgrResultHandler handler)
	{
		StartCoroutine(doGetFilesAsyncLocal(handler));
	}
	
	protected IEnumerator doGetFilesAsyncLocal(FileMgrResultHandler handler)
	{
		DirectoryInfo dir = new DirectoryInfo(getLocalDir());
		FileInfo[] fileInfo = null;
		
		fileInfo = dir.GetFiles("*" + FILE_EXT);
		
		List<FileInfo> files = new List<FileInfo>();
		for (int i = 0; i < fileInfo.Length; i++)
		{
			Debug.Log ("Local file: "+fileInfo[i].Name+ " length: "+fileInfo[i].Length);
			files.Add(fileInfo[i]);
		}
		
		Util.InsertionSort<FileInfo>(files, FileMgr.CompareFileInfo);
		
		List<FileMgrResult> listResults = new List<FileMgrResult>();
		foreach (FileInfo info in files)
		{
			// For the saved game listing, read each file's game description.
			
			FileMgrResult result = new FileMgrResult();
			result.filename = info.Name;
			// getReadStreamLocal returns null for files under 20 bytes, so loadGameDesc then
			// receives null.
			result.desc = GameState.loadGameDesc(instance.getReadStreamLocal(result.filename));
			result.stream = null;
			result.timestamp = info.LastWriteTime;
			
			// Descriptions that are null or shorter than 3 characters mark the file invalid, and
			// it is left out of the handler's list.
			if (result.desc == null || result.desc.Length < 3)
			{
				result.isValid = false;
				Debug.Log ("Invalid File Length: "+info.Length);
			} else {
				result.isValid = true;
				listResults.Add(result);
			}
			
			// Yielding after each file spreads the description reads over frames.
			yield return null;
		}
		
		// Success is reported even when no valid file was found, with an empty array.
		handler(true, "OK", listResults.ToArray());
	}
	
	public List<FileInfo> getFilesLocal()
	{	
		DirectoryInfo dir = new DirectoryInfo(getLocalDir());
		FileInfo[] fileInfo = null;
		
		fileInfo = dir.GetFiles("*" + FILE_EXT);
		
		List<FileInfo> files = new List<FileInfo>();
		for (int i=0; i<fileInfo.Length; i++)
		{
			files.Add (fileInfo[i]);
		}
		
		Util.InsertionSort<FileInfo>(files, FileMgr.CompareFileInfo);

		return files;
	}
	
	public string getMostRecentFileLocal()
	{
		List<FileInfo> files = getFilesLocal();
		if (files.Count > 0)
		{
			// Index 0 is the newest file after the sort.
			return files[0].Name;
		} else {
			return null;	
		}
	}
	
	public void getFileAsync(FileMgrResultHandler handler, string filename)
	{
		StartCoroutine(doGetFileLocal(handler, filename));
	}
	
	protected IEnumerator doGetFileLocal(FileMgrResultHandler handler, string filename)
	{
		FileMgrResult[] results = new FileMgrResult[1];
		results[0] = new FileMgrResult();
		results[0].filename = filename;
		
		// Extra meta data for local filesaving
		FileInfo info = new FileInfo(getLocalFilename(filename));
		// Timestamp and description are filled only for an existing file. If the worker never sets
		// isValid, the loop below reports a timeout.
		if (info.Exists == true)
		{
			results[0].timestamp = info.LastWriteTime;
			results[0].desc = GameState.loadGameDesc(instance.getReadStreamLocal(filename));
		}
		// Queue the task
		System.Threading.ThreadPool.QueueUserWorkItem(threadReadFileLocal, results[0]);

		// Wait until it's done
		bool done = false;
		// Accumulates SimpleGUI's real frame delta; the handler gets a timeout once the total
		// passes 10.
		float timeElapsed = 0;
		while (done == false)
		{
			timeElapsed += SimpleGUI.instance.timeDeltaReal;
			// Checked once per frame; the handler receives the same single-element array whose
			// stream the worker filled.
			if (results[0].isValid == true)
			{
				done = true;
				handler(true, "OK", results);
			}
			else if (timeElapsed > 10)
			{
				done = true;
				handler(false, "Timed Out", results);
			}
			yield return null;
		}
	}
	
	private void threadReadFileLocal(System.Object parameters)
	{
		FileMgrResult result = parameters as FileMgrResult;
		result.stream = getReadStreamLocal(result.filename);
		// Set true even when getReadStreamLocal returned null for a short file, so the handler
		// then gets success with a null stream.
		result.isValid = true;
	}
	
	public FileReadStream getReadStreamLocal(string filename)
	{
		Debug.Log ("getFileReadStreamLocal: "+getLocalFilename(filename));
		// Read the file into memory
		byte[] data = File.ReadAllBytes(getLocalFilename(filename));
		if (data == null)
		{
			return null;	
		}
		// Files under 20 bytes count as unreadable and give null.
		if (data.Length < 20)
		{
			return null;
		}
		
		MemoryStream stm = new MemoryStream(data);
		BinaryReader br = new BinaryReader(stm);
		
		// The whole file is held in memory; the caller owns the returned stream and its closing.
		FileReadStream fdata = new FileReadStream(br);	
		
		return fdata;
	}
	
	public byte[] getLocalBytes(string filename)
	{
		Debug.Log ("getLocalBytes "+getLocalFilename(filename));
		// Read the file into memory
		byte[] data = File.ReadAllBytes(getLocalFilename(filename));
		Debug.Log ("Bytes read: "+data.Length);
		return data;
	}
	
	public FileWriteStream getWriteStream()
	{
		MemoryStream stm = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(stm);
		
		FileWriteStream fws = new FileWriteStream(bw, stm);
		
		return fws;	
	}
	
	public void saveStreamLocal(FileWriteStream fws, string filename)
	{
		this.lastFileSaved = filename;
		// ToArray copies every byte written so far regardless of stream position; lastFileSaved is
		// recorded before the write.
		File.WriteAllBytes(getLocalFilename(filename), fws.ms.ToArray());
	}
	
	public void saveLocalBytes(byte[] bytes, string filename)
	{
		File.WriteAllBytes(getLocalFilename(filename), bytes);
	}
	
	public void saveStreamCloud(FileWriteStream fws, string filename)
	{
	}
	
	public void saveCloudBytes(byte[] bytes, string filename)
	{
	}
	
	public void deleteFile(string filename)
	{
		Debug.Log ("DeleteFile: " + getLocalFilename(filename));
		File.Delete(getLocalFilename(filename));
	}
	
	public FileReadStream getCoreDataStream()
	{
		TextAsset ta = Resources.Load("Data/coreData") as TextAsset;
		
		MemoryStream ms = new MemoryStream(ta.bytes);
		BinaryReader br = new BinaryReader(ms);
		FileReadStream fdata = new FileReadStream(br);
		
		return fdata;
	}
	
	public string getResourceDataString(string name)
	{
		TextAsset ta = Resources.Load("Data/" + name) as TextAsset;
		// A missing resource gives null instead of text.
		if (ta == null)
		{
			return null;
		}
		
		return ta.text;
	}
	
	public byte[] getResourceDataBytes(string name)
	{
		TextAsset ta = Resources.Load("Data/" + name) as TextAsset;
		
		return ta.bytes;
	}
}
