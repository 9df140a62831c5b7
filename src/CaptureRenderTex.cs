using System.IO;
using UnityEngine;

/// <summary>
/// Takes the small screenshots shown with saved games: its own camera renders the view from a
/// given transform into a render texture, which is read into texCapture and encoded as PNG.
/// </summary>
public class CaptureRenderTex : MonoBehaviour
{
	public static CaptureRenderTex instance;
	public static string CAPTURE_FILE = "capture.png";

	public int width = 256;
	public int height = 192;
	/// <summary>
	/// Layers drawn in a capture; the GUI layers are added when a capture includes the GUI.
	/// </summary>
	public int cullingMask = ~0;

	public Texture2D texCapture { get; protected set; }

	protected Camera cam;
	protected RenderTexture rt;

	void Awake()
	{
		instance = this;
		cam = GetComponent<Camera>();
		cam.enabled = false;
		rt = new RenderTexture(width, height, 16);
		texCapture = new Texture2D(width, height);
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Renders the view from tView and returns it as PNG bytes. includeGui also draws the GUI
	/// layers; writeFile also stores the PNG as CAPTURE_FILE under persistentDataPath.
	/// </summary>
	public byte[] capture(Transform tView, bool includeGui, bool writeFile)
	{
		cam.transform.position = tView.position;
		cam.transform.rotation = tView.rotation;
		Camera camView = tView.GetComponent<Camera>();
		if (camView != null)
		{
			cam.fieldOfView = camView.fieldOfView;
			cam.farClipPlane = camView.farClipPlane;
		}
		// the four GUI layers from LAYER_GUI0
		int guiLayers = 15 << MyGameMgr.LAYER_GUI0;
		cam.cullingMask = includeGui ? (cullingMask | guiLayers) : (cullingMask & ~guiLayers);

		RenderTexture rtOld = RenderTexture.active;
		cam.targetTexture = rt;
		cam.Render();
		RenderTexture.active = rt;
		texCapture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		texCapture.Apply();
		RenderTexture.active = rtOld;
		cam.targetTexture = null;

		byte[] png = texCapture.EncodeToPNG();
		if (writeFile)
		{
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, CAPTURE_FILE), png);
		}
		return png;
	}
}
