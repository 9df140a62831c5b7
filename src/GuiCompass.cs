/*
 * Maps the current actor's yaw to one of eight compass labels and updates the text only when the
 * label changes.
 */
using UnityEngine;

public class GuiCompass : GameBehaviour {
	protected SimpleText txt;
	protected float angle;
	protected int lastIndex = -1;
	protected string[] compassDirs = new string[8]{"N","NE","E","SE","S","SW","W","NW"};

	public GuiCompass() {
	}

	void Awake() {
		GameMgr.registerGameBehaviour (this,0.3f);
		this.txt = base.GetComponent<SimpleText> ();
	}

	public override void onUpdate() {
		this.angle = PlayerInterface.instance.currentActor.myTransform.eulerAngles.y;
		// Offsetting by half a sector makes each label cover 45 degrees centred on its direction,
		// so yaw 350 becomes 12.5, which gives index 0, N.
		this.angle += 22.5f;
		while (this.angle < 0) {
			this.angle += 360;
		}
		while (this.angle >= 360) {
			this.angle -= 360;
		}
		for (int i = 0; i < 8; i++) {
			if (this.angle < (i + 1) * 45) {
				if (i != this.lastIndex) {
					this.txt.setText (this.compassDirs [i]);
					this.lastIndex = i;
				}
				break;
			}
		}
	}
}
