/*
 * Produces one EvtCreateMultiAnimation step for the object named objNameToAnimate, found when the
 * step is built, with one destination key per objDestination entry.
 */
using UnityEngine;

/*
==================
EventCreateMultiAnimation
==================
*/
[AddComponentMenu("CutScenes/EventCreateMultiAnimation")]
public class EventCreateMultiAnimation : CutSceneEventSimple
{
	public string animName;
	public string objNameToAnimate;
	public GameObject[] objDestination;
	public float[] objDestinationTime;
	public bool waitTilComplete;
	public bool autoPlay = true;
 
//  ==================================================
	public EventCreateMultiAnimation() :
		base()
	{
	}
	
	public override CutSceneEvent createEvent()
	{
		EvtCreateMultiAnimation evt = EvtCreateMultiAnimation.create(this.animName, GameObject.Find(this.objNameToAnimate), this.autoPlay, this.waitTilComplete);
		// Times are read by the same index, so objDestinationTime needs at least as many entries.
		// Example: objects [A, B] with times [2, 4] add A at 2 and B at 4.
		for (int i = 0; i < this.objDestination.Length; i++)
		{
			evt.addDestKey(this.objDestination[i], this.objDestinationTime[i]);
		}
		return evt;
	}
};
