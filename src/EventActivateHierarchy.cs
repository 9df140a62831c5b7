/*
 * Produces an EvtActivateHierarchy step for objRoot with activeState, true by default; each call
 * builds a new step from the current field values.
 */
using UnityEngine;

/*
==================
EventActivateHierarchy
==================
*/
[AddComponentMenu("CutScenes/EventActivateHierarchy")]
public class EventActivateHierarchy : CutSceneEventSimple
{
	public GameObject objRoot;
	public bool activeState = true;
	
//  ==================================================
	public EventActivateHierarchy() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		return EvtActivateHierarchy.create(this.objRoot, this.activeState);
	}
};
