using UnityEngine;

/// <summary>
/// Builds, in code, the scenes that the game loads by name, in place of the engine's scene files: only
/// the objects that the game's code looks up or dereferences, and no art.
/// </summary>
public class SceneSetup
{
	/// <summary>
	/// Called by Application.LoadLevel once the old scene's objects are gone.
	/// </summary>
	public static void build(string sceneName)
	{
		Debug.Log("Scene " + sceneName + " has no setup: loaded empty");
	}
}
