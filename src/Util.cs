using System;
using System.Collections.Generic;

/// <summary>
/// Small helpers used all over the game code.
/// </summary>
public class Util
{
	/// <summary>
	/// True for a string with at least one character; null and empty are not valid.
	/// </summary>
	public static bool isValid(string s)
	{
		return s != null && s.Length > 0;
	}

	/// <summary>
	/// Sorts the list in place. Stable: elements that compare equal keep their order, which the
	/// GUI lists rely on for items of the same value.
	/// </summary>
	public static void InsertionSort<T>(IList<T> list, Comparison<T> comparison)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 1; i < list.Count; i++)
		{
			T item = list[i];
			int j = i - 1;
			while (j >= 0 && comparison(list[j], item) > 0)
			{
				list[j + 1] = list[j];
				j--;
			}
			list[j + 1] = item;
		}
	}

	/// <summary>
	/// Removes underscores, which separate the fields of a save description.
	/// </summary>
	public static string filterUnderscores(string s)
	{
		return s.Replace("_", string.Empty);
	}
}
