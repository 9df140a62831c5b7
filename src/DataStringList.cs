using System.Collections.Generic;

/// <summary>
/// A list of strings that a DataTable can hold and a save game can store (FileWriteStream writes
/// it with its own type tag).
/// </summary>
public class DataStringList : List<string>
{
	public DataStringList()
	{
	}

	public DataStringList(IEnumerable<string> items) : base(items)
	{
	}
}
