/*
 * Editor-only tool that captures the screen on F1, F2 or F3, taking 1, 3 or 10 shots spaced
 * captureInterval seconds apart. Each shot disables the enabled cameras drawing above the main
 * camera for that frame. The PNG is named by seconds since startup and saved into a screenshots
 * folder beside the data path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenshotTool : MonoBehaviour
{
	public float captureInterval = 1f;
	
	protected List<Camera> listCam = new List<Camera>();
	
	void Start()
	{
		// Outside the editor only this component is destroyed; in the editor the object survives
		// scene loads.
		if (Application.isEditor)
			DontDestroyOnLoad(gameObject);
		else
			Destroy(this);
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.F1))
		{
			StartCoroutine(doTakeShots(1, captureInterval));
		}
		else if (Input.GetKeyDown(KeyCode.F2))
		{
			StartCoroutine(doTakeShots(3, captureInterval));
		}
		else if (Input.GetKeyDown(KeyCode.F3))
		{
			StartCoroutine(doTakeShots(10, captureInterval));
		}
	}
	
	protected IEnumerator doTakeShots(int shots, float interval)
	{
		int shotsRemaining = shots;
		while (shotsRemaining > 0)
		{
			--shotsRemaining;
			
			listCam.Clear();
			Camera[] camFound = FindObjectsOfType(typeof(Camera)) as Camera[];
			for (int index = 0; index < camFound.Length; ++index)
			{
				// need to find all active cams that will be rendering after this camera
				if (camFound[index] != Camera.main && camFound[index].enabled && camFound[index].depth > Camera.main.depth)
				{
					listCam.Add(camFound[index]);
				}
			}
			
			// disable cameras that render after main so they aren't included in the screen capture
			foreach (Camera cam in listCam)
			{
				cam.enabled = false;
			}
			
			string dir = Application.dataPath + "/../screenshots";
			if (!System.IO.Directory.Exists(dir))
				System.IO.Directory.CreateDirectory(dir);
			
			Application.CaptureScreenshot(dir + "/" + Time.realtimeSinceStartup + ".png");
			
			// Waits one frame with the cameras off before turning them back on, so the capture
			// happens during that frame.
			yield return null;
			
			// re-enable the cameras
			foreach (Camera cam in listCam)
			{
				cam.enabled = true;
			}
			
			yield return new WaitForSeconds(interval);
		}
	}
}
