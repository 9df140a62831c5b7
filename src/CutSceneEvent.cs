/*
 * Base class for one cut scene step: a ScriptableObject whose virtual hooks receive the owning
 * CutScene and whose completion is a flag set through setComplete. The default onActivate
 * completes at once, so an override of onActivate must call setComplete itself for the step to
 * finish.
 */
using UnityEngine;

/*
==================
CutSceneEvent
==================
*/
public class CutSceneEvent : ScriptableObject
{
	protected bool isCompleted = false;

//  ==================================================
	public static CutSceneEvent fromTypeName(string s)
	{
		// The name must be a ScriptableObject type deriving from CutSceneEvent, or the cast fails.
		return (CutSceneEvent)ScriptableObject.CreateInstance(s);
	}
	
//  ==================================================
	public bool isComplete()
	{
		return this.isCompleted;
	}
	
//  ==================================================
	public virtual void onActivate(CutScene cs)
	{
		this.setComplete();
	}
	
//  ==================================================
	public virtual void onUpdate(CutScene cs)
	{
	}
	
//  ==================================================
	public virtual void onDeactivate(CutScene cs)
	{
	}
	
//  ==================================================
	public virtual void onContinue(CutScene cs)
	{
	}
	
//  ==================================================
	public virtual void onSkip(CutScene cs)
	{
	}
	
//  ==================================================
	protected void setComplete()
	{
		this.isCompleted = true;
	}
};
