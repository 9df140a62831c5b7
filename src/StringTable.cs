using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// The translations of one language: each key is the English text itself, its value the
/// translation, empty while not yet translated. Kept as a lang/xx.bytes resource (a string table
/// written by FileWriteStream) and exported to or imported from a text file of "key TAB value"
/// lines for translators.
/// </summary>
public class StringTable
{
	protected Dictionary<string, string> dictStrings = new Dictionary<string, string>();

	public StringTable()
	{
	}

	/// <summary>
	/// A null stream (no language file shipped) gives an empty table, whose lookups fall back to
	/// the key.
	/// </summary>
	public static StringTable loadFromStream(FileReadStream stm)
	{
		StringTable st = new StringTable();
		if (stm == null)
		{
			return st;
		}
		Hashtable ht = stm.readStringTable();
		foreach (DictionaryEntry entry in ht)
		{
			st.dictStrings[(string)entry.Key] = (entry.Value as string) ?? string.Empty;
		}
		stm.close();
		return st;
	}

	public void saveToStream(FileWriteStream stm)
	{
		Hashtable ht = new Hashtable();
		foreach (KeyValuePair<string, string> pair in dictStrings)
		{
			ht[pair.Key] = pair.Value;
		}
		stm.writeStringTable(ht);
	}

	public static StringTable loadFromTextFile(string filename)
	{
		StringTable st = new StringTable();
		foreach (string line in File.ReadAllLines(filename, Encoding.UTF8))
		{
			if (line.Length == 0)
			{
				continue;
			}
			int tab = line.IndexOf('\t');
			if (tab < 0)
			{
				st.dictStrings[unescape(line)] = string.Empty;
			}
			else
			{
				st.dictStrings[unescape(line.Substring(0, tab))] = unescape(line.Substring(tab + 1));
			}
		}
		return st;
	}

	public void saveToTextFile(string filename)
	{
		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<string, string> pair in dictStrings)
		{
			sb.Append(escape(pair.Key)).Append('\t').Append(escape(pair.Value)).Append('\n');
		}
		File.WriteAllText(filename, sb.ToString(), Encoding.UTF8);
	}

	/// <summary>
	/// Adds the key with an empty translation if it is new; an existing translation is kept.
	/// </summary>
	public void ensureKey(string key)
	{
		if (!dictStrings.ContainsKey(key))
		{
			dictStrings.Add(key, string.Empty);
		}
	}

	/// <summary>
	/// The translation, or an empty string when the key is unknown or untranslated (never null).
	/// </summary>
	public string get(string key)
	{
		string s;
		if (key != null && dictStrings.TryGetValue(key, out s))
		{
			return s;
		}
		return string.Empty;
	}

	public List<string> getAllKeys()
	{
		return new List<string>(dictStrings.Keys);
	}

	/// <summary>
	/// The keys still waiting for a translation.
	/// </summary>
	public LinkedList<string> getEmptyKeys()
	{
		LinkedList<string> list = new LinkedList<string>();
		foreach (KeyValuePair<string, string> pair in dictStrings)
		{
			if (!Util.isValid(pair.Value))
			{
				list.AddLast(pair.Key);
			}
		}
		return list;
	}

	/// <summary>
	/// Drops every translation and keeps the keys.
	/// </summary>
	public void reset()
	{
		foreach (string key in getAllKeys())
		{
			dictStrings[key] = string.Empty;
		}
	}

	protected static string escape(string s)
	{
		return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
	}

	protected static string unescape(string s)
	{
		StringBuilder sb = new StringBuilder(s.Length);
		for (int i = 0; i < s.Length; i++)
		{
			char c = s[i];
			if (c == '\\' && i + 1 < s.Length)
			{
				char n = s[++i];
				if (n == 'n') sb.Append('\n');
				else if (n == 't') sb.Append('\t');
				else if (n == 'r') sb.Append('\r');
				else sb.Append(n);
			}
			else
			{
				sb.Append(c);
			}
		}
		return sb.ToString();
	}
}
