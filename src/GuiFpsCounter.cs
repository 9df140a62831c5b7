/*
 * Counts frames in onFrame; each onUpdate writes the count to the SimpleText on the same object
 * and restarts it. Both do nothing while the text is disabled.
 */
using UnityEngine;

public class GuiFpsCounter: GameBehaviour {
	
	protected SimpleText txt;
	
	protected int frameCount = 0;
	
	private void Awake() {
		GameMgr.registerGameBehaviour(this, 1);
		updateFrame = true;
		
		txt = GetComponent<SimpleText>();
	} // end Awake
	
	public override void onFrame() {
		if (!txt.isEnabled) { return; }
		frameCount++;
	} // end onFrame
	
	public override void onUpdate() {
		if (!txt.isEnabled) { return; }
        txt.setText("FPS: " + frameCount);
		frameCount = 1;
	} // end onUpdate
	
} // end GuiFpsCounter
