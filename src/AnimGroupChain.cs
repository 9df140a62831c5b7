using System.Collections.Generic;

/// <summary>
/// Animation groups that follow each other on repeated use (a combo), starting over once
/// chainResetTime seconds pass without use.
/// </summary>
public class AnimGroupChain
{
	public string name;
	public List<AnimGroup> listAnimGroup = new List<AnimGroup>();
	public float chainResetTime = 1f;

	public AnimGroupChain(string name)
	{
		this.name = name;
	}

	public void addAnimGroup(AnimGroup animGroup)
	{
		listAnimGroup.Add(animGroup);
	}

	public void setChainResetTime(float t)
	{
		chainResetTime = t;
	}
}
