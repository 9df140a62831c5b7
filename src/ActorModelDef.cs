using System.Collections.Generic;

/// <summary>
/// The animation set of one actor model (e.g. humanMale): its animation groups and chains, and the
/// sounds and movements that go with single animations, looked up by animation name.
/// </summary>
public class ActorModelDef
{
	public string id;
	public bool ragdollDeath = false;

	public Dictionary<string, AnimGroup> dictAnimGroup = new Dictionary<string, AnimGroup>();
	public Dictionary<string, AnimGroupChain> dictAnimGroupChain = new Dictionary<string, AnimGroupChain>();
	protected Dictionary<string, AnimSound> dictAnimSound = new Dictionary<string, AnimSound>();
	protected Dictionary<string, AnimMove> dictAnimMove = new Dictionary<string, AnimMove>();

	public ActorModelDef(string id)
	{
		this.id = id;
	}

	/// <summary>
	/// A later group of the same name replaces the earlier one.
	/// </summary>
	public void addAnimGroup(AnimGroup animGroup)
	{
		dictAnimGroup[animGroup.name] = animGroup;
	}

	public void addAnimGroupChain(AnimGroupChain animChain)
	{
		dictAnimGroupChain[animChain.name] = animChain;
	}

	public void addAnimSound(string animName, AnimSound animSound)
	{
		dictAnimSound[animName] = animSound;
	}

	public void addAnimMove(string animName, AnimMove animMove)
	{
		dictAnimMove[animName] = animMove;
	}

	/// <summary>
	/// Null when the animation has no sound.
	/// </summary>
	public AnimSound getAnimSound(string animName)
	{
		AnimSound animSound = null;
		if (animName != null)
		{
			dictAnimSound.TryGetValue(animName, out animSound);
		}
		return animSound;
	}

	/// <summary>
	/// Null when the animation has no movement.
	/// </summary>
	public AnimMove getAnimMove(string animName)
	{
		AnimMove animMove = null;
		if (animName != null)
		{
			dictAnimMove.TryGetValue(animName, out animMove);
		}
		return animMove;
	}
}
