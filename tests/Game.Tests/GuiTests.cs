using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The SimpleGUI framework as a scene builds it: a SimpleGUI root under the main camera's world,
/// containers of push buttons, a SimpleEventHandler receiving the taps.
/// </summary>
public class GuiTests : GameTest
{
	class RecordingHandler : SimpleEventHandler
	{
		public List<string> events = new List<string>();

		public override void onEvent(SimpleGUIElement elem)
		{
			events.Add(elem.elemData1);
		}
	}

	class RecordingListener : ContainerListener
	{
		public List<SimpleGUIElement> selections = new List<SimpleGUIElement>();

		public void preShowContents(SimpleGUIContainer container) {}
		public void postShowContents(SimpleGUIContainer container) {}
		public void preHideContents(SimpleGUIContainer container) {}

		public void selectionChanged(SimpleGUIContainer container)
		{
			selections.Add(container.getSelection());
		}
	}

	SimpleGUI gui;

	/// <summary>
	/// Main camera, the five text style prefabs SimpleGUI loads, and the SimpleGUI root.
	/// </summary>
	void buildGuiRoot()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		for (int i = 1; i <= 5; i++) {
			GameObject prefab = Resources.newPrefab("Framework/Prefabs/TextStyle" + i + "HighRez");
			prefab.AddComponent<MeshRenderer>();
			prefab.AddComponent<TextMesh>();
		}
		gui = new GameObject("SimpleGUI").AddComponent<SimpleGUI>();
	}

	SimpleGUIContainer addContainer(string name, string guiTag, Vector2 relPos)
	{
		GameObject go = new GameObject(name);
		go.tag = guiTag;
		go.transform.parent = gui.transform;
		SimpleGUIContainer container = go.AddComponent<SimpleGUIContainer>();
		container.relPos = relPos;
		container.relSize = new Vector2(0.4f, 0.6f);
		container.vRelPadding = new Vector2(0f, 0.02f);
		return container;
	}

	SimplePushButton addButton(SimpleGUIContainer container, string data, int order, GameObject handler)
	{
		GameObject go = new GameObject("Btn" + data);
		go.transform.parent = container.transform;
		SimplePushButton btn = go.AddComponent<SimplePushButton>();
		btn.size = new Vector2(2f, 1f);
		btn.elemData1 = data;
		btn.containerOrder = order;
		btn.objHandler = handler;
		return btn;
	}

	[Fact]
	public void tapOnButtonReachesHandlerWithItsData()
	{
		buildGuiRoot();
		SimpleGUIContainer menu = addContainer("MainMenu", "GuiMenu", new Vector2(0.1f, 0.1f));
		RecordingHandler handler = menu.gameObject.AddComponent<RecordingHandler>();
		addButton(menu, "NewGame", 0, menu.gameObject);
		SimplePushButton load = addButton(menu, "LoadGame", 1, menu.gameObject);
		Player.runFrames(6);

		Vector2 c = load.r.getCenter();
		Assert.True(load.r.getWidth() > 10 && load.r.getHeight() > 10);
		Input.simulateTap(c.x, c.y);
		Player.runFrames(4);

		Assert.Equal(new List<string> { "LoadGame" }, handler.events);
	}

	[Fact]
	public void tagsShowAndHidePanels()
	{
		buildGuiRoot();
		SimpleGUIContainer menu = addContainer("MainMenu", "GuiMenu", new Vector2(0.1f, 0.1f));
		SimplePushButton btnMenu = addButton(menu, "A", 0, null);
		SimpleGUIContainer game = addContainer("GamePanel", "GuiGame", new Vector2(0.5f, 0.1f));
		SimplePushButton btnGame = addButton(game, "B", 0, null);
		Player.runFrames(6);

		gui.showOnlyElementsWithTag("GuiGame");
		Assert.False(menu.isEnabled);
		Assert.False(btnMenu.isEnabled);
		Assert.False(btnMenu.getMeshRenderer().enabled);
		Assert.True(game.isEnabled);
		Assert.True(btnGame.getMeshRenderer().enabled);

		gui.hideAllElements();
		Assert.False(game.isEnabled);
		Assert.False(btnGame.getMeshRenderer().enabled);

		gui.showElementsWithTag("GuiMenu");
		Assert.True(btnMenu.isEnabled);
		Assert.False(btnGame.isEnabled);
	}

	[Fact]
	public void containerLaysOutPoolElementsInOrderAndReportsSelection()
	{
		buildGuiRoot();
		new GameObject("WarmupCam").AddComponent<WarmupCam>();
		new GameObject("ObjectPoolMgr").AddComponent<ObjectPoolMgr>().prefabWarmup = new GameObject[0];
		GameObject prefab = Resources.newPrefab("Gui/Row");
		prefab.AddComponent<SimpleQuad>().size = new Vector2(3f, 1f);
		SimpleGUIContainer list = addContainer("List", "GuiList", new Vector2(0.2f, 0.1f));
		list.prefabPoolGuiElement = prefab;
		list.enableSelection = true;
		RecordingListener listener = new RecordingListener();
		list.setContainerListener(listener);
		Player.runFrames(6);

		SimpleGUIElement[] rows = new SimpleGUIElement[3];
		for (int i = 0; i < 3; i++) {
			rows[i] = list.getGuiPoolElement();
			rows[i].containerOrder = 2 - i;	// added in reverse order
		}
		list.show(true);
		Player.runFrames(2);

		// top to bottom by containerOrder: rows[2], rows[1], rows[0]
		Assert.True(rows[2].r.top > rows[1].r.top && rows[1].r.top > rows[0].r.top);
		Assert.True(rows[1].r.top <= rows[2].r.bottom);
		Assert.Equal(rows[2].r.left, rows[0].r.left, 2);

		listener.selections.Clear();
		Vector2 c = rows[0].r.getCenter();
		Input.simulateTap(c.x, c.y);
		Player.runFrames(4);

		Assert.Same(rows[0], list.getSelection());
		Assert.Equal(2, list.getSelectionIndex());
		Assert.Contains(rows[0], listener.selections);
	}
}
