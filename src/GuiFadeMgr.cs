/*
 * Owns an iTween camera fade texture and drives it. fadeIn goes from opaque to clear and fadeOut
 * from clear to opaque, each reporting its start and completion by method name to a notify object.
 * Both turn on the separate GUI texture camera first; turning it off is left to callers through
 * disableGuiTextureCam.
 */
using UnityEngine;

public class GuiFadeMgr: MonoBehaviour {

	public static GuiFadeMgr instance;	
	
	protected GameObject objCamGuiTexture;
	
	public Texture2D fadeTex;
	public Rect pixelInset;
	protected GameObject objFader;
	
	public int texLayer = MyGameMgr.LAYER_GUI_TEXTURE;
	
	private void Awake() {
		instance = this;
		
		objCamGuiTexture = GameObject.Find("CameraGuiTexture");
		// iTween creates the fade object at depth 200; it is then moved to texLayer, parented here
		// and given pixelInset.
		objFader = iTween.CameraFadeAdd(fadeTex, 200);
		objFader.layer = texLayer;
		objFader.transform.parent = this.transform;
		objFader.GetComponent<GUITexture>().pixelInset = pixelInset;
	}
	
	private void Start() {
		DynamicGuiTexture.configure(objFader.GetComponent<GUITexture>(), 0.1f);	
	}
	
	public void setFadeTextureAlpha(float a) {
		Color c = objFader.GetComponent<GUITexture>().color;
		c.a = a;
		objFader.GetComponent<GUITexture>().color = c;
	}
	
	public void fadeIn(float delay, float time, GameObject objNotify) {
		enableGuiTextureCam();
		setFadeTextureAlpha(1.0f);
		
		iTween.CameraFadeTo(iTween.Hash("amount", 0.0f, "time", time, 
										"delay", delay,
										"onstart", "onFadeInStart", "onstarttarget", objNotify, 
										"oncomplete", "onFadeInComplete", "oncompletetarget", objNotify));
	} // end fadeIn
	
	public void fadeOut(float delay, float time, GameObject objNotify) {
		enableGuiTextureCam();
		setFadeTextureAlpha(0.0f);
		// ignoretimescale lets the fade-out run even when the game time scale is 0; fadeIn does
		// not set it.
		iTween.CameraFadeTo(iTween.Hash("amount", 1.0f, "time", time, 
										"delay", delay,
										"onstart", "onFadeOutStart", "onstarttarget", objNotify, 
										"oncomplete", "onFadeOutComplete", "oncompletetarget", objNotify,
										"ignoretimescale", true));
	} // end fadeOut
	
	public void enableGuiTextureCam() {
		objCamGuiTexture.SetActive(true);
	}
	
	public void disableGuiTextureCam() {
		objCamGuiTexture.SetActive(false);
	}
	
} // end GuiFadeMgr
