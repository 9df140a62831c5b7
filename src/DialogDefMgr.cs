/*
 * Keeps a static registry of dialog definitions keyed by id. After all definitions are added,
 * addDialogOptionLinks walks from each root dialog down through its child dialogs. At each dialog
 * with an optionsLink, it appends the linked dialog's options. getClip loads voice audio from the
 * voiceDialog resource folder.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DialogDefMgr: MonoBehaviour{
	public static String[] resourceFiles = {"dialogDatabase", "dialogOther"};
	private static Dictionary<String,DialogDef> dictDialogDef = new Dictionary<String,DialogDef>();
	
	public DialogDefMgr(){}
	
	void Awake(){
	
	}
	
	public static void clearDefs(){
		dictDialogDef.Clear();
	}
	
	public static AudioClip getClip(String voiceClipName){
		AudioClip clip = Resources.Load(DialogDef.RESOURCE_BASE + voiceClipName) as AudioClip;
		return clip;
	}
	
	/// <summary>
	/// Ids that are null are ignored; for duplicate ids the first definition is kept and a message
	/// is printed.
	/// </summary>
	public static void addDialogDef(DialogDef def){
		if (def.id == null)
		{
			return;
		}
		if(dictDialogDef.ContainsKey(def.id))
		{
			print("Dialog definition already exists for Dialog " + def.id);
		}
		else
		{
			dictDialogDef.Add (def.id, def);
		}
	}
	
	/// <summary>
	/// Null or unknown ids return null, and unknown ones are also printed.
	/// </summary>
	public static DialogDef getDialogDef(String id) {
		if (id == null)
		{
			return null;
		}
		if(!dictDialogDef.ContainsKey(id))
		{
			print("Key not found for dialog: " + id);
			return null;
		}
		return dictDialogDef[id];
	}
	
	/// <summary>
	/// Only dialogs without a parent option start a walk, and child dialogs are reached by
	/// recursion. Running this twice appends the linked options twice.
	/// </summary>
	public static void addDialogOptionLinks()
	{
		foreach (KeyValuePair<string, DialogDef> kv in dictDialogDef)
		{
			if (kv.Value.parentDialogOption == null)
			{
				addDialogOptionLinks(kv.Value);
			}
		}
	}
	
	protected static void addDialogOptionLinks(DialogDef def)
	{
		foreach(DialogOption d in def.dialogOptions)
		{
			if (d.getChildDialogDef() != null)
			{
				addDialogOptionLinks(d.getChildDialogDef());
			}
		}
		// Linked options are added as the same instances, not copies. For example, A with
		// optionsLink "B" ends with its own options followed by B's.
		if (def.optionsLink != null)
		{
			DialogDef d = getDialogDef(def.optionsLink);
			if (d != null)
			{
				foreach (DialogOption i in d.dialogOptions)
				{
					def.addDialogOption(i);
				}
			}
		}
	}
}
