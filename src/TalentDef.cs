using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A talent (ability, spell, passive skill or item effect) as loaded from the talent data: what it
/// does (effect id, power, duration, damage type), how it is used (target type, range, action,
/// cooldown, costs), its particles, its ranks and what it requires. Talents nest: a child talent
/// names its parent, and connectTalentElements fills in the parents' lists of children.
/// </summary>
public class TalentDef
{
	/// <summary>
	/// Self acts on the user, Target on the actor's target, Area on everything around the user;
	/// Passive talents are never activated and apply their attribute effects while trained.
	/// </summary>
	public enum TargetType
	{
		Self,
		Target,
		Area,
		Passive
	}

	public string id;
	public string name;
	public string tag;

	public TalentDef parentTalentDef;
	public Vector2 relPos;
	public string iconName;

	public string effectId;
	public string stackGroup;
	public int durationTicks;
	public string chainEffectId;
	public int minPower;
	public int maxPower;
	public int data;
	public string sData;
	public float timeCooldown = 2f;

	public string psPrepare;
	public string psReleaseSelf;
	public string psReleaseTarget;
	public string psHit;
	public string psWorld;

	public GameEventMgr.DamageType damageType;
	public AnimatorGameModel.ActionID actionId;
	public TargetType targetType = TargetType.Self;
	public float range;
	public int healthCost;
	public int manaCost;
	public int minLevel;

	public List<TalentLevel> talentLevels = new List<TalentLevel>();
	public List<CharacterRequirement> listRequirements = new List<CharacterRequirement>();
	public List<EffectRequirement> listEffectReqs = new List<EffectRequirement>();

	protected Dictionary<string, string> dictText = new Dictionary<string, string>();

	public TalentDef(string id, string name, string tag)
	{
		this.id = id;
		this.name = name;
		this.tag = tag;
	}

	/// <summary>
	/// Not case-sensitive; an unknown name throws.
	/// </summary>
	public static TargetType convertTargetType(string s)
	{
		return (TargetType)Enum.Parse(typeof(TargetType), s.Trim(), true);
	}

	public bool isPassive()
	{
		return targetType == TargetType.Passive;
	}

	/// <summary>
	/// A talent without an action has no animation whose event would release it, so it is released
	/// as soon as it is prepared.
	/// </summary>
	public bool isInstant()
	{
		return actionId == AnimatorGameModel.ActionID.NONE;
	}

	public bool requiresWeaponInHand()
	{
		foreach (EffectRequirement req in listEffectReqs)
		{
			if (req.isWeaponRequirement())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Checks what the actor has equipped against every effect requirement. With showMsg the player
	/// is told what is missing.
	/// </summary>
	public bool verifyEffectRequirements(GameActor actor, bool showMsg)
	{
		foreach (EffectRequirement req in listEffectReqs)
		{
			if (!req.isMet(actor))
			{
				if (showMsg && actor != null && actor.isPlayer())
				{
					MyGameMgr.getInstance().showMessage(req.getFailMessage());
				}
				return false;
			}
		}
		return true;
	}

	public Texture getGuiIconTexture()
	{
		return TalentDefMgr.getGuiIconTexture(iconName);
	}

	/// <summary>
	/// Dictionary.Add throws if this language already has text.
	/// </summary>
	public void setText(string language, string txt)
	{
		dictText.Add(language, txt);
	}
}
