/*
 * Unity component with empty virtual callbacks for subclasses to override per element.
 */
using UnityEngine;

public class SimpleEventHandler : MonoBehaviour 
{
	public SimpleEventHandler()
	{
	}
	
	public virtual void onEvent(SimpleGUIElement elem)
	{
	}
	
	public virtual void onShowElement(SimpleGUIElement elem)
	{
	}
}
