/*
 * Holds one typed setting value, where varType decides which field is meaningful: strings in sVal,
 * floats in fVal, and integers and booleans in nVal via GameVarMgr's conversions. The two option
 * types keep the current choice as an index in nVal into parallel description and value arrays.
 * The getters map that index to its value, and nextOption cycles it.
 */
using UnityEngine;

public class GameVar
{
	public enum GameVarType	{ STRING, INT, FLOAT, BOOL, OPTION_INT, OPTION_FLOAT }
	
	public GameVarType varType;
	
	public string sVal;
	public float fVal;
	public int nVal;
	
	public string[] optionDesc;
	public int[] nOptionValue;
	public float[] fOptionValue;

	public bool persist = true;
	public bool globalVar = true;
	
	public GameVar(string s)
	{
		varType = GameVarType.STRING;
		sVal = s;
	}
	
	public GameVar(int n)
	{
		varType = GameVarType.INT;
		nVal = n;
	}

	public GameVar(float f)
	{
		varType = GameVarType.FLOAT;
		fVal = f;
	}

	public GameVar(bool b)
	{
		varType = GameVarType.BOOL;
		nVal = GameVarMgr.boolToInt(b);
	}
	
	/// <summary>
	/// A starting index at or past the array length resets to the first option. optionDesc is read
	/// with the same index, so it needs at least as many entries.
	/// </summary>
	public GameVar(string[] optionDesc, int[] optionValue, int currentIndex)
	{
		this.optionDesc = optionDesc;
		this.nOptionValue = optionValue;
		varType = GameVarType.OPTION_INT;
		nVal = currentIndex;
		if(nVal >= nOptionValue.Length)
		{
			nVal = 0;
		}
	}
	
	public GameVar(string[] optionDesc, float[] optionValue, int currentIndex)
	{
		this.optionDesc = optionDesc;
		this.fOptionValue = optionValue;
		varType = GameVarType.OPTION_FLOAT;
		nVal = currentIndex;
		if(nVal >= fOptionValue.Length)
		{
			nVal = 0;
		}
	}
		
	public string getOptionDesc()
	{
		return optionDesc[nVal];
	}
	
	/// <summary>
	/// For OPTION_INT this maps the index, so values {10, 20, 30} at index 1 return 20; for other
	/// types it returns nVal as stored, which for OPTION_FLOAT is the index.
	/// </summary>
	public int getIntValue()
	{
		if(varType == GameVarType.OPTION_INT)
		{
			return nOptionValue[nVal];
		}
		return nVal;
	}
	
	public float getFloatValue()
	{
		if(varType == GameVarType.OPTION_FLOAT)
		{
			return fOptionValue[nVal];
		}
		return fVal;
	}
	
	public bool getBoolValue()
	{
		return GameVarMgr.intToBool(nVal);
	}
	
	public string getStringValue()
	{
		return sVal;
	}
	
	/// <summary>
	/// Wraps around: with three options, index 2 advances to 3 and resets to 0.
	/// </summary>
	public void nextOption()
	{
		++nVal;
	
		if(varType == GameVarType.OPTION_INT)
		{
			if(nVal >= nOptionValue.Length)
			{
				nVal = 0;
			}
		}
		else if(varType == GameVarType.OPTION_FLOAT)
		{
			if(nVal >= fOptionValue.Length)
			{
				nVal = 0;
			}
		}
	}
	
	/// <summary>
	/// Option types print the index, value and description, for example "1 = 20 (Medium)".
	/// </summary>
	public override string ToString()
	{
		if(varType == GameVarType.STRING)
		{
			return sVal;
		}
		else if(varType == GameVarType.INT)
		{
			return nVal.ToString();
		}
		else if(varType == GameVarType.FLOAT)
		{
			return fVal.ToString();
		}
		else if(varType == GameVarType.BOOL)
		{
			return GameVarMgr.intToBool(nVal).ToString();
		}
		else if(varType == GameVarType.OPTION_INT)
		{
			return nVal + " = "+nOptionValue[nVal] + " ("+optionDesc[nVal]+")";
		}
		else if(varType == GameVarType.OPTION_FLOAT)
		{
			return nVal + " = "+fOptionValue[nVal] + " ("+optionDesc[nVal]+")";
		}
		return string.Empty;
	}
}
