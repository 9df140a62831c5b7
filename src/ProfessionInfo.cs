/*
 * Hard-coded professions, each with a description and attribute bonuses, built once into a static
 * dictionary keyed by profession id. loadProfessionInfo fills the dictionary, and a flag makes
 * later calls do nothing. applyBonuses then adds a profession's bonuses to the current player's
 * attributes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfessionInfo {
	/// <summary>
	/// These names match the ids registered in loadProfessionInfo, but the array is separate, so
	/// both must change together.
	/// </summary>
	public static string[] PROFESSIONS = 
			new string[]{
		"Knight", "Axeman", "Scout", "War Mage"
	};
	
	private static bool hasLoadedProfessions = false;
	
	public string professionId;
	public string desc;
	
	public Dictionary<Attribute.AttributeId, float> attBonus = new Dictionary<Attribute.AttributeId, float>();
	
	public static Dictionary<string, ProfessionInfo> professions = new Dictionary<string, ProfessionInfo>();
	
	public ProfessionInfo (string id, string desc) {
		professionId = id;
		this.desc = desc;
	}

	public static void loadProfessionInfo() {
	
		if( hasLoadedProfessions == true ) {
			return;
		}
		
		// Set before filling, so repeat calls return early instead of failing on duplicate keys in
		// Add.
		hasLoadedProfessions = true;
	
		ProfessionInfo prof = new ProfessionInfo( "Knight", "The Knight is skilled with bladed weapons and close combat." );
		// Only the Knight gets a bonus; the other professions have an empty attBonus.
		prof.attBonus.Add( Attribute.AttributeId.STRENGTH, 3);
		professions.Add( prof.professionId, prof );
		
		prof = new ProfessionInfo( "Axeman", "The Axeman is highly trained in the use of heavy spears to destroy his enemies." );
		professions.Add( prof.professionId, prof );
		
		prof = new ProfessionInfo( "Scout", "The versatile Scout is master of the crossbow and has some training with bladed weapons." );
		professions.Add( prof.professionId, prof );

		prof = new ProfessionInfo( "War Mage", "The War Mage excels at using both weapons and magical forces to defeat his opponents." );
		professions.Add( prof.professionId, prof );
	}
	
	// bonuses are added to base, because at this point the player is not yet created and doenst have formulas to use
	public void applyBonuses() {
		foreach( KeyValuePair<Attribute.AttributeId, float> entry in attBonus ) {
			// Needs PlayerInterface.instance.currentActor to exist when called.
			PlayerInterface.instance.currentActor.attMgr.getAttribute( entry.Key ).modifyBase( entry.Value );
		}
	}

}
