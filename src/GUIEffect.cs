using UnityEngine;

/// <summary>
/// An effect run on a GUI element when it is shown, hidden, activated, deactivated, released or
/// hovered. The base does nothing; subclasses put their effect in execute.
/// </summary>
public class GUIEffect : MonoBehaviour
{
	public virtual void execute(SimpleGUIElement elem)
	{
	}
}
