using UnityEngine;
using Xunit;

/// <summary>
/// The engine surface that the game's code rests on, seen through that code: raycasts by layer.
/// </summary>
public class EngineTests : GameTest
{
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
}
