/*
 * Builds a cut scene from the hierarchy beneath this object. At begin it hides the game GUI, stops
 * the player, collects every active object in the hierarchy (this one included) that carries a
 * CutSceneEventSimple, sorts them by name and queues their steps. It then queues final steps from
 * objFinalEvents and, if chosen, a default fade, camera restore and delay. Subclass additions come
 * from onBeginCutSceneSimple, which runs last. At the end it can hide all GUI elements and show
 * the game GUI, destroys objects tagged CutSceneObject, stops the main camera's animation and may
 * travel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*
==================
CutSceneSimple
==================
*/
[AddComponentMenu("CutScenes/CutSceneSimple")]
public class CutSceneSimple : CutScene
{
	public bool showGameGuiWhenDone = true;
	public bool hideAllGuiElementsWhenDone = true;
	public string travelToLocId;
	/// <summary>
	/// When true, a fade to CamControl, a camera mode restore and a 0.3 delay are queued after the
	/// objFinalEvents steps.
	/// </summary>
	public bool addDefaultFinalEvents;

	// Events
	public GameObject[] objEvents;
	/// <summary>
	/// Final steps come from these objects in array order; null or inactive entries are skipped.
	/// </summary>
	public GameObject[] objFinalEvents;

//  ==================================================
	public static int CompareObjects(GameObject obj1, GameObject obj2)
	{
		// String.CompareTo is a culture-aware comparison. Example: "Step10" sorts before "Step2",
		// so names need equal-width numbers such as Step02 to keep their order.
		return obj1.name.CompareTo(obj2.name);
	}

//  ==================================================
	protected override void onBeginCutScene()
	{
		this.hideGameGui();

		PlayerInterface.instance.stopMovement();
		
    	// Walks this object and all its descendants at any depth, so a step object nested under
    	// another is still found and ordered by its own name.
    	Transform[] childList = this.gameObject.GetComponentsInChildren<Transform>();
    	List<GameObject> sortingList = new List<GameObject>();
    	for (int i = 0; i < childList.Length; i++)
    	{
    		if (childList[i].gameObject.activeInHierarchy == true && childList[i].GetComponent<CutSceneEventSimple>() != null)
    		{
    			sortingList.Add(childList[i].gameObject);
    		}
    	}
		sortingList.Sort(CompareObjects);

    	foreach (GameObject obj in sortingList)
    	{	
    		// Only the object's own steps: its children are in sortingList themselves.
    		CutSceneEventSimple[] components = obj.GetComponents<CutSceneEventSimple>();
    		for (int j = 0; j < components.Length; j++)
    		{
        		if (components[j].hasMultiple() == true)
        		{
        			// The list returned by createEvents must not be null, or the foreach throws.
        			List<CutSceneEvent> listEvents = components[j].createEvents();
        			foreach (CutSceneEvent evt in listEvents)
        			{
    					this.addEvent(evt);
        			}
        		}
        		else
        		{
    				CutSceneEvent evt = components[j].createEvent();
    				if (evt != null)
    				{
    				    this.addEvent(evt);
    				}
        		}
    		}
    	}

		// Unlike the child steps, these keep their array order and are not sorted.
		for (int i = 0; i < this.objFinalEvents.Length; i++)
		{
			if (this.objFinalEvents[i] == null || this.objFinalEvents[i].gameObject.activeInHierarchy == false)
			{
				continue;
			}
			
			CutSceneEventSimple[] components = this.objFinalEvents[i].GetComponents<CutSceneEventSimple>();
			for (int j = 0; j < components.Length; j++)
			{
        		if (components[j].hasMultiple() == true)
        		{
        			List<CutSceneEvent> listEvents = components[j].createEvents();
        			foreach (CutSceneEvent evt in listEvents)
        			{
        				this.addFinalEvent(evt);
        			}
        		}
        		else
        		{
        	        CutSceneEvent evt = components[j].createEvent();
        	        if (evt != null)
        	        {
        	            this.addFinalEvent(evt);
        	        }
    			}
			}
		}
		
		if (this.addDefaultFinalEvents == true)
		{
			this.addFinalEvent(EvtFade.create(0.5f, false, "CamControl"));
			this.addFinalEvent(EvtCameraModeRestore.create());
			this.addFinalEvent(EvtDelay.create(0.3f));
		}
		
		// Runs after everything is queued, so a subclass's addEvent lands after the child steps
		// and its addFinalEvent after the defaults.
		this.onBeginCutSceneSimple();
	}
	
//  ==================================================
	protected virtual void onBeginCutSceneSimple()
	{
	}

	protected override void onEndCutScene()
	{
		if (this.hideAllGuiElementsWhenDone == true)
		{
			SimpleGUI.instance.hideAllElements(true);
		}
		
		if (this.showGameGuiWhenDone == true)
		{
			this.showGameGui();
		}
		
		// Destroy any cut scene objects
		GameObject[] deleteList = GameObject.FindGameObjectsWithTag("CutSceneObject");
		// Only active tagged objects are found, and every match is destroyed, whichever scene
		// created it.
		for (int i = 0; i < deleteList.Length; i++)
		{
			GameObject.Destroy(deleteList[i]);
		}
		
		// Stop camera animation
		if (Camera.main.gameObject.GetComponent<Animation>() != null)
		{
			// Stops whatever plays on the main camera's Animation, such as clips
			// EventCameraAnimation added.
			Camera.main.gameObject.GetComponent<Animation>().Stop();
		}

		// The id is kept after travelling, so every run of this scene travels again; an unknown id
		// finds no def and skips travel.
		if (this.travelToLocId != null)
		{
			LocationDef def = LocationDefMgr.getLocationDef(this.travelToLocId);
			if (def != null)
			{
				MyGameMgr.getInstance().travelToLocation(def, 1.0f);
			}
		}
	}
};
