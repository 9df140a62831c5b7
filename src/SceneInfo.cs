/// <summary>
/// A scene of the game as the save slots show it: the id stored in save descriptions, the scene
/// name that is loaded, the name shown to the player and whether it is an interior.
/// </summary>
public class SceneInfo
{
	public int sceneId;
	public string sceneName;
	public string sceneDesc;
	public bool isInterior;

	public SceneInfo(int sceneId, string sceneName, string sceneDesc, bool isInterior)
	{
		this.sceneId = sceneId;
		this.sceneName = sceneName;
		this.sceneDesc = sceneDesc;
		this.isInterior = isInterior;
	}
}
