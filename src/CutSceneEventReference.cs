/*
 * Gathers cut scene steps from objEvents: for each non-null, active object, every
 * CutSceneEventSimple component on it is asked for either a list of steps or a single step, in
 * component order. Single steps that come back null are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

/*
==================
CutSceneEventReference
==================
*/
[AddComponentMenu("CutScenes/CutSceneEventReference")]
public class CutSceneEventReference : MonoBehaviour
{
	public GameObject[] objEvents;
	public GameObject[] objFinalEvents;
	
//  ==================================================
	public CutSceneEventReference()
	{
	}
	
//  ==================================================
	public List<CutSceneEvent> getListEvents()
	{
	    List<CutSceneEvent> list = new List<CutSceneEvent>();
		// Array order is kept, so the list runs in the order the objects were assigned.
		for (int i = 0; i < this.objEvents.Length; i++)
		{
			if (this.objEvents[i] == null || this.objEvents[i].gameObject.activeInHierarchy == false)
			{
				continue;
			}
			
			CutSceneEventSimple[] components = this.objEvents[i].GetComponents<CutSceneEventSimple>();
			for (int j = 0; j < components.Length; j++)
			{
        		if (components[j].hasMultiple() == true)
        		{
        		    // createEvents is only called when hasMultiple is true; its list must not be
        		    // null, or AddRange throws.
        		    list.AddRange(components[j].createEvents());
        		}
        		else
        		{
        		    CutSceneEvent evt = components[j].createEvent();
        		    if (evt != null)
        		    {
        		        list.Add(evt);
        		    }
        		}
			}
		}
		
		return list;
	}
};
