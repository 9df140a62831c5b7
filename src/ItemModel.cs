using UnityEngine;

/// <summary>
/// Sits on an item's prefab (weapon, bow) while it is attached to a GameModel: keeps the combat
/// event of the current attack, shows the swing trail and holds a bow string in the drawing hand.
/// </summary>
public class ItemModel : MonoBehaviour
{
	/// <summary>
	/// Optional swing trail shown from attack start.
	/// </summary>
	public MeshTrail meshTrail;
	public float trailDuration = 0.5f;
	/// <summary>
	/// Optional bow string point that follows the hand between onGrabString and the release.
	/// </summary>
	public Transform tString;

	/// <summary>
	/// The combat event of the last attack started with this item; kept after the release so the
	/// caller can apply it.
	/// </summary>
	public CombatEvent evt { get; set; }

	protected Transform tStringHand;
	protected Vector3 stringRestPos;

	void Awake()
	{
		if (tString != null)
		{
			stringRestPos = tString.localPosition;
		}
	}

	public void onAttackStart(CombatEvent combatEvent)
	{
		evt = combatEvent;
		if (meshTrail != null)
		{
			meshTrail.showTrail(trailDuration);
		}
	}

	/// <summary>
	/// The release lets go of the string; a ranged weapon's shot flies to the attacker's target and
	/// hits it there (GameEventMgr.onAttackHit), as GameEventMgr.onAttackRelease only hits in melee.
	/// </summary>
	public void onAttackRelease()
	{
		releaseString();
		if (evt != null && evt.itemInstance.def.isRangedWeapon() && evt.srcActor.actorTarget != null && !evt.srcActor.actorTarget.isDead)
		{
			GameEventMgr.onAttackHit(evt, evt.srcActor.actorTarget);
		}
	}

	/// <summary>
	/// Animation event: the drawing hand takes the bow string until the attack is released.
	/// </summary>
	public void onGrabString(Transform tHand)
	{
		tStringHand = tHand;
	}

	protected void releaseString()
	{
		tStringHand = null;
		if (tString != null)
		{
			tString.localPosition = stringRestPos;
		}
	}

	void LateUpdate()
	{
		if (tStringHand != null && tString != null)
		{
			tString.position = tStringHand.position;
		}
	}

	void OnDisable()
	{
		// A pooled item handed back mid-draw starts its next use with the string at rest.
		releaseString();
	}
}
