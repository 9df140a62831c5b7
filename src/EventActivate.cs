/*
 * Component that becomes a single EvtActivate step for objTarget each time createEvent runs; the
 * target is passed as assigned.
 */
using UnityEngine;

/*
==================
EventActivate
==================
*/
[AddComponentMenu("CutScenes/EventActivate")]
public class EventActivate : CutSceneEventSimple
{
	public GameObject objTarget;
	
//  ==================================================
	public EventActivate() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		return EvtActivate.create(this.objTarget);
	}
};
