using UnityEngine;
using Xunit;

/// <summary>
/// The engine surface that the game's code rests on, seen through that code: device input, raycasts
/// by layer and the screen fade's call back.
/// </summary>
public class EngineTests : GameTest
{
	class InputProbe : MonoBehaviour
	{
		public int touchesBegan;
		public Vector3 clickPos;

		void Update()
		{
			if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) {
				touchesBegan++;
			}
			if(Input.GetMouseButtonDown(0)) {
				clickPos = Input.mousePosition;
			}
		}
	}

	class FadeTarget : MonoBehaviour
	{
		public float timeFadedOut = -1;

		void onFadeOutStart() {}

		void onFadeOutComplete()
		{
			timeFadedOut = Time.realtimeSinceStartup;
		}
	}

	[Fact]
	public void tapReachesInputAsATouchAndAClick()
	{
		InputProbe probe = new GameObject("probe").AddComponent<InputProbe>();
		play("tap 120 340");
		Assert.Equal(1, probe.touchesBegan);
		Assert.Equal(new Vector3(120, 340, 0), probe.clickPos);
	}

	[Fact]
	public void worldHeightRaycastHitsOnlyTheAskedLayer()
	{
		GameObject ground = new GameObject("ground");
		ground.layer = MyGameMgr.LAYER_WORLD;
		ground.transform.localScale = new Vector3(10, 1, 10);
		ground.AddComponent<BoxCollider>();
		GameObject objMgr = new GameObject("MyGameMgr");
		objMgr.SetActive(false);
		MyGameMgr mgr = objMgr.AddComponent<MyGameMgr>();
		float h;
		int layerHit;

		Assert.True(mgr.getWorldHeight(5, new Vector3(1, 0, 1), 20, 1 << MyGameMgr.LAYER_WORLD, out h, out layerHit));
		Assert.Equal(0.55f, h, 3);
		Assert.Equal(MyGameMgr.LAYER_WORLD, layerHit);
		Assert.False(mgr.getWorldHeight(5, new Vector3(1, 0, 1), 20, 1 << MyGameMgr.LAYER_WATER, out h, out layerHit));
		Assert.Equal(-1, layerHit);
	}

	[Fact]
	public void fadeOutCallsBackItsTargetWhenDone()
	{
		new GameObject("CameraGuiTexture");
		GuiFadeMgr fadeMgr = new GameObject("GuiFadeMgr").AddComponent<GuiFadeMgr>();
		FadeTarget target = new GameObject("target").AddComponent<FadeTarget>();
		Player.runFrames(1);
		float start = Time.realtimeSinceStartup;

		fadeMgr.fadeOut(0, 1.0f, target.gameObject);
		Player.runFrames(15);
		Assert.Equal(-1, target.timeFadedOut);
		Player.runFrames(30);
		Assert.InRange(target.timeFadedOut - start, 0.9f, 1.2f);
	}
}
