/*
 * Shows one icon per active game effect of a chosen actor in a pooled GUI container. The whole
 * list is rebuilt when the actor changes, when the container is about to show, and when that
 * actor's effect manager reports a change while the container is enabled.
 */
using UnityEngine;

public class GuiEffectList: GameEffectListener, ContainerListener {
	
	public GameActor actor;
	public SimpleGUIContainer myContainer;

	private bool needRefresh = false;
	
	public void setActor(GameActor actor) {
		needRefresh = false;
		// Compared by reference, so setting the same actor again does not rebuild.
		if (this.actor != actor) {
			needRefresh = true;		
		}
		this.actor = actor;
		if (needRefresh) {
			refreshDisplay();
		}
	}
	
	private void Awake() {

		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		if (myContainer != null) {
			myContainer.setContainerListener(this);
		}
		// Notified of every GameEffectMgr change; onGameEffectChange keeps only those from this
		// actor's manager.
		GameEffectMgr.addListener(this);
	} // end Awake
	
	public void preShowContents(SimpleGUIContainer container) {
		refreshDisplay();
	} // end preShowContents
	
	public void postShowContents(SimpleGUIContainer container) {
	} // end postShowContents
	
	public void preHideContents(SimpleGUIContainer container) {
	}
	
	public void selectionChanged(SimpleGUIContainer container) {
	} // end selectionChanges
	
	protected virtual void onSelect() {
		
	}
	
	public override void onGameEffectChange(GameEffectMgr gameEffectMgr) {
		if (this.actor != null && actor.gameEffectMgr == gameEffectMgr) {
			if (myContainer.isEnabled) {
				refreshDisplay();
			}
		}
	} // end onGameEffectChange
	
	
	public void refreshDisplay() {
		reset();
		
		if (actor == null) { return; }
		
		int i = 0;
		// Icons follow the order of listGameEffects, which sets each quad's containerOrder.
		foreach (GameEffect effect in actor.gameEffectMgr.listGameEffects) {
			SimpleQuad q = getNextQuad();
			q.GetComponent<Renderer>().material.mainTexture = TalentDefMgr.getGuiIconTexture(effect.iconName);
			q.containerOrder = i;
			q.show();
			i++;
		}
		myContainer.layout();
	}
	
	 protected SimpleQuad getNextQuad() {
        return (SimpleQuad)myContainer.getGuiPoolElement();
    }
	
	protected void reset() {
		myContainer.resetGuiPool();
	}
	
}
