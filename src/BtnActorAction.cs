using UnityEngine;

/// <summary>
/// Handler of an action wheel button: runs the button's command for the current actor, with the
/// button's elemData1 (item or talent id) as its data.
/// </summary>
public class BtnActorAction : SimpleEventHandler
{
	public PlayerInterface.PlayerCommand command = PlayerInterface.PlayerCommand.None;

	public override void onEvent(SimpleGUIElement elem)
	{
		PlayerInterface.instance.onPlayerCommand(command, elem.elemData1);
	}
}
