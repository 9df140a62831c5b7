using System.Collections.Generic;

/// <summary>
/// A definition that only applies while all of its conditions are met (dialog options, actions,
/// npc dialog choices, quest steps, and scene objects such as gates and spawns).
/// </summary>
public class ConditionalDataDef : DataDef
{
	protected List<ConditionDef> listConditions = new List<ConditionDef>();

	public void addCondition(ConditionDef condition)
	{
		listConditions.Add(condition);
	}

	public bool hasConditions()
	{
		return listConditions.Count > 0;
	}

	public List<ConditionDef> getConditions()
	{
		return listConditions;
	}

	/// <summary>
	/// True when every condition is met, so a definition with no conditions always applies.
	/// Stops at the first condition that is not met.
	/// </summary>
	public bool isConditionsMet()
	{
		foreach (ConditionDef condition in listConditions)
		{
			if (!condition.isConditionMet())
			{
				return false;
			}
		}
		return true;
	}
}
