/*
 * Turns the TextInfo entries into one EvtShowText step each, in array order. Each step takes its
 * text from GameTextMgr by txtId, along with its entry's duration, voice clips and alignment. All
 * steps share the component's allowContinue flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable so each entry can be edited inline in the component's textInfo array.
/// </summary>
[Serializable]
public class TextInfo
{
	public string txtId;
	public float duration = 6.0f;
	public AudioClip audioClip;
	public AudioClip audioClipFemale;
	public AudioClip audioClipTroll;
	public TextInfoAlign align = TextInfoAlign.CENTER;

	public enum TextInfoAlign 
	{
	    LEFT,
	    CENTER,
	    RIGHT
	}
}

/*
==================
EventGameText
==================
*/
[AddComponentMenu("CutScenes/EventGameText")]
public class EventGameText : CutSceneEventSimple
{
	public bool allowContinue;
	public TextInfo[] textInfo;

//  ==================================================
	public EventGameText() :
		base()
	{
	}
	
	public override bool hasMultiple()
	{
	    return true;
	}
	
	public override List<CutSceneEvent> createEvents()
	{
	    List<CutSceneEvent> list = new List<CutSceneEvent>();
		for (int i = 0; i < this.textInfo.Length; i++)
		{
		    // Each txtId is looked up when the steps are built; the first argument is always
		    // String.Empty here.
		    EvtShowText evt = EvtShowText.create(String.Empty, GameTextMgr.getGameTextDef(this.textInfo[i].txtId).getText(),
			    this.textInfo[i].duration, this.textInfo[i].audioClip, this.textInfo[i].audioClipFemale, this.textInfo[i].audioClipTroll, this.textInfo[i].align);
			evt.allowContinue = this.allowContinue;
			list.Add(evt);
		}
		return list;
	}
};
