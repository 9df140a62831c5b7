using System.Collections.Generic;

/// <summary>
/// The animation clips an actor model uses for one purpose (idle, walk, attack). When configured as
/// a chain, its clips play one after the other on repeated use, starting over once chainResetTime
/// seconds pass without use.
/// </summary>
public class AnimGroup
{
	public string name;
	public List<AnimConfig> listAnimConfig = new List<AnimConfig>();
	public bool isChain = false;
	public float chainResetTime = 1f;

	public AnimGroup(string name)
	{
		this.name = name;
	}

	public void configAnimChain(float chainResetTime)
	{
		this.isChain = true;
		this.chainResetTime = chainResetTime;
	}
}
