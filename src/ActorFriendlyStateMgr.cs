using UnityEngine;

/// <summary>
/// A friendly NPC's states: it never starts a fight (it still fights back when hurt), and greets the
/// player who comes near. Greetings are spaced out for everyone through timeGlobalNextGreeting.
/// </summary>
public class ActorFriendlyStateMgr : ActorStateMgr
{
	public static float timeGlobalNextGreeting = 0;

	public float greetRange = 4.0f;
	public string[] greetings = new string[] { "Greetings.", "Hello there.", "Well met." };

	protected float timeNextGreeting = 0;

	protected override bool isAggressive()
	{
		return false;
	}

	/// <summary>
	/// At most one greeting every 10 seconds from anyone, and 60 seconds from the same NPC.
	/// </summary>
	public override void onUpdate()
	{
		base.onUpdate();
		if(actor == null || actor.isDead || CutScene.cutSceneIsRunning || !isIdleState()) return;
		GameActor player = PlayerInterface.instance.currentActor;
		if(player == null || player.isDead || player.isInCombat()) return;
		if(Time.time < timeGlobalNextGreeting || Time.time < timeNextGreeting) return;
		if(!actor.isInRangePosition(player.myTransform.position, greetRange)) return;

		timeGlobalNextGreeting = Time.time + 10;
		timeNextGreeting = Time.time + 60;
		actor.facePos(player.myTransform.position);
		if(greetings != null && greetings.Length > 0 && GamePanel.instance != null) {
			GamePanel.instance.showStatusMsg(actor, greetings[Random.Range(0, greetings.Length)], Color.white);
		}
	}
}
