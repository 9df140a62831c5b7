using UnityEngine;
using System.IO;

public class EncodeToPNG : MonoBehaviour
{

	public Texture2D tex;
	// Use this for initialization
	void Start ()
	{
		byte[] bytes = tex.EncodeToPNG();
		// Writes into the project's data folder as "<name>_PNG.png", replacing any file of that
		// name.
		File.WriteAllBytes(Application.dataPath+"/"+(tex as Texture2D).name+"_PNG.png", bytes);
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
}
