/*
 * Base component for authoring a cut scene step in the scene: subclasses override createEvent, or
 * hasMultiple together with createEvents for several steps; the defaults produce none.
 */
using System.Collections.Generic;
using UnityEngine;

/*
==================
CutSceneEventSimple
==================
*/
[AddComponentMenu("CutScenes/CutSceneEventSimple")]
public class CutSceneEventSimple : MonoBehaviour
{
	public CutSceneEventSimple()
	{
	}
	
	public virtual bool hasMultiple()
	{
	    return false;
	}
	
	public virtual List<CutSceneEvent> createEvents()
	{
	    return null;
	}

	public virtual CutSceneEvent createEvent()
	{
	    return null;
	}
};
