/*
 * Two wrappers over BinaryReader and BinaryWriter define the save format. Ints and floats take 4
 * bytes each and bools are a 4-byte int. Strings use BinaryWriter's length-prefixed form, vectors
 * and quaternions are consecutive floats, and lists and arrays are an int count followed by the
 * elements. Nothing in the stream marks field boundaries, so each read must consume exactly what
 * its matching write produced, in the same order. Property tables add a one-byte type tag per
 * value, taken from DataTable's constants, so mixed value types can be read back.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FileReadStream
{
	public BinaryReader br;
	
	public FileReadStream(BinaryReader br)
	{
		this.br = br;
	}
	
	public long getBytesRemaining()
	{
		// Needs a stream that supports Length and Position, as the MemoryStreams built by FileMgr
		// do.
		return br.BaseStream.Length - br.BaseStream.Position;
	}
	
	public void close()
	{
		br.Close ();
	}
	
	public byte readByte()
	{
		return br.ReadByte();	
	}
	
	public byte[] readByteArray()
	{
		// The length is stored as a float by writeByteArray and truncated back to int. For
		// example, 300 is stored as 300.0f and read as 300; floats hold whole numbers exactly only
		// up to 16,777,216.
		float len = this.readFloat();
		int length = (int)len;
		return br.ReadBytes(length);		
	}
	
	public int readInt()
	{
		return br.ReadInt32();	
	}
	
	public bool readBool()
	{
		// Any nonzero int reads as true; writeBool writes only 1 or 0.
		int n = br.ReadInt32();
		if (n != 0)
		{
			return true;	
		}
		return false;
	}
	
	public float readFloat()
	{
		return br.ReadSingle();	
	}
	
	public string readString()
	{
		// Reads a 7-bit-encoded length prefix and then UTF-8 bytes, matching
		// BinaryWriter.Write(string) used by writeString.
		return br.ReadString();
	}
	
	public ArrayList readStringList()
	{
		ArrayList list = new ArrayList();
		
		// The count is read straight from the reader, in the same 4-byte form that writeInt
		// writes.
		int length = br.ReadInt32();
		for (int i=0; i<length; i++)
		{
			string s = this.readString();	
			list.Add(s);
		}
		
		return list;
	}
	
	public List<string> readGenericStringList()
	{
		List<string> list = new List<string>();
		
		int length = br.ReadInt32();
		for (int i=0; i<length; i++)
		{
			string s = this.readString();	
			list.Add(s);
		}
		
		return list;
	}
	
	public DataStringList readDataStringList()
	{
		DataStringList list = new DataStringList();
		
		int length = br.ReadInt32();
		for (int i=0; i<length; i++)
		{
			string s = this.readString();	
			list.Add(s);
		}
		
		return list;
	}

	public Hashtable readStringTable()
	{
		int numPairs = this.readInt();
		
		Hashtable table = new Hashtable();
		for (int i=0; i<numPairs; i++)
		{
			string key = this.readString();
			string val = this.readString();
			
			// If a key repeats, the later pair overwrites the earlier one.
			table[key] = val;
		}
		
		return table;
	}

	public Hashtable readPropertyTable()
	{
		int numPairs = this.readInt();
		
		Hashtable table = new Hashtable();
		for (int i=0; i<numPairs; i++)
		{
			string key = this.readString();
			// The tag byte selects how many bytes follow and how they decode.
			byte t = this.readByte();
			// Data object types ---
			if (t == DataTable.TYPE_DATA_STRING_NULL)
			{
				table[key] = null;
			}
			else if (t == DataTable.TYPE_STRING)
			{
				string sVal = this.readString();
				table[key] = sVal;
			}
			else if (t == DataTable.TYPE_VECTOR3)
			{
				Vector3 vVal = this.readVector3();
				table[key] = vVal;
			}
			else if (t == DataTable.TYPE_FLOAT)
			{
				float fVal = this.readFloat();
				table[key] = fVal;
			}
			else if (t == DataTable.TYPE_INT)
			{
				int nVal = this.readInt();
				table[key] = nVal;
			}
			else if (t == DataTable.TYPE_DATA_STRING_LIST)
			{
				DataStringList val = this.readDataStringList();
				table[key] = val;
			}
			else if (t == DataTable.TYPE_BYTE_ARRAY)
			{
				byte[] val = this.readByteArray();
				table[key] = val;
			}
			else if (t == DataTable.TYPE_VECTOR2)
			{
				Vector2 val = this.readVector2();
				table[key] = val;
			}
			else
			{
				// For an unknown tag no value is read or stored, so any value bytes that follow
				// are then read as the next key.
				Debug.Log ("unknown type: "+t);
			}
		}
		
		return table;
	}
	
	public void readPositionAndRotation(Transform t)
	{
		t.position = readVector3();
		// Consumes 7 floats (28 bytes): position, then rotation.
		t.rotation = readQuaternion();
	}
	
	public Vector2 readVector2()
	{
		Vector2 v;
		
		v.x = readFloat();
		v.y = readFloat();
		
		return v;
	}
	
	public Vector3 readVector3()
	{
		Vector3 v;
		
		v.x = readFloat();
		v.y = readFloat();
		v.z = readFloat();
		
		return v;
	}
	
	public Quaternion readQuaternion()
	{
		Quaternion q;
		
		// The order w, x, y, z must match writeQuaternion.
		q.w = readFloat();
		q.x = readFloat();
		q.y = readFloat();
		q.z = readFloat();
		
		return q;
	}
	
	public Vector3[] readVector3Array()
	{		
		int length = readInt();
		
		Vector3[] v = new Vector3[length];
		for (int i=0; i<length; i++)
		{
			v[i] = readVector3();
		}
		
		return v;
	}
	
	public Vector2[] readVector2Array()
	{		
		int length = readInt();
		
		Vector2[] v = new Vector2[length];
		for (int i=0; i<length; i++)
		{
			v[i] = readVector2();
		}
		
		return v;
	}
	
	public float[] readFloatArray()
	{
		int length = readInt();
		
		float[] f = new float[length];
		for (int i=0; i<length; i++)
		{
			f[i] = readFloat();
		}
		
		return f;
	}
	
	public int[] readIntArray()
	{
		int length = readInt();
		
		int[] n = new int[length];
		for (int i=0; i<length; i++)
		{
			n[i] = readInt();
		}
		
		return n;
	}
	
	public Color readRGB()
	{
		Color c;
		
		// Each channel byte is divided by 255 and alpha is fixed at 1; for example, byte 128 gives
		// about 0.502.
		c.r = readByte() / 255.0f;
		c.g = readByte() / 255.0f;
		c.b = readByte() / 255.0f;
		c.a = 1.0f;
		
		return c;
	}
}

/// <summary>
/// ms stays null with the one-argument constructor, and saveStreamLocal reads ms, so saving to a
/// file needs the two-argument form.
/// </summary>
public class FileWriteStream
{
	private BinaryWriter bw;
	public MemoryStream ms;
	
	public FileWriteStream(BinaryWriter bw, MemoryStream ms)
	{
		this.bw = bw;
		this.ms = ms;
	}
	
	public FileWriteStream(BinaryWriter bw)
	{
		this.bw = bw;
		this.ms = null;
	}
	
	public void close()
	{
		bw.Close();	
	}
	
	public void writeByte(byte b)
	{
		bw.Write(b);
	}
	
	public void writeByteArray(byte[] buffer)
	{		
		int length = buffer.Length;
		// Written as a float because readByteArray reads the length with readFloat.
		float len = (float)length;
		
		bw.Write(len);		
		bw.Write(buffer);
	}
	
	public void writeBool(bool b)
	{
		if (b)
		{
			int n = 1;
			// Bools take a full 4-byte int, matching readBool.
			writeInt(n);	
		} else {
			int n = 0;
			writeInt(n);
		}
	}
	
	public void writeInt(int i)
	{
		bw.Write(i);
	}
	
	public void writeFloat(float f)
	{
		bw.Write(f);
	}
	
	public void writePositionAndRotation(Transform t)
	{
		writeVector3(t.position);
		writeQuaternion(t.rotation);
	}

	public void writeTransform(Transform t)
	{
		writeVector3(t.position);
		writeQuaternion(t.rotation);
		// Adds localScale after position and rotation, 40 bytes in all; readPositionAndRotation
		// reads back only the first 28.
		writeVector3(t.localScale);
	}
	
	public void writeVector2(Vector2 v)
	{
		writeFloat (v.x);
		writeFloat (v.y);
	}
		
	public void writeVector3(Vector3 v)
	{
		writeFloat (v.x);
		writeFloat (v.y);
		writeFloat (v.z);
	}
	
	public void writeQuaternion(Quaternion q)
	{
		writeFloat (q.w);
		writeFloat (q.x);
		writeFloat (q.y);
		writeFloat (q.z);	
	}
	
	public void writeVector3Array(Vector3[] v)
	{
		writeInt (v.Length);
		for (int i=0; i<v.Length; i++)
		{
			writeVector3(v[i]);	
		}
	}
	
	public void writeVector2Array(Vector2[] v)
	{
		writeInt (v.Length);
		for (int i=0; i<v.Length; i++)
		{
			writeVector2(v[i]);	
		}
	}
	
	public void writeFloatArray(float[] f)
	{		
		writeInt (f.Length);
		for (int i=0; i<f.Length; i++)
		{
			writeFloat(f[i]);	
		}
	}
	
	public void writeIntArray(int[] n)
	{
		writeInt (n.Length);
		for (int i=0; i<n.Length; i++)
		{
			writeInt(n[i]);	
		}
	}
	
	public void writeRGB(Color c)
	{
		// Multiplying by 255 and casting truncates; for example, 0.502 gives 128.01, stored as
		// 128, and 1.0 gives 255.
		writeByte((byte)(c.r * 255));
		writeByte((byte)(c.g * 255));
		writeByte((byte)(c.b * 255));
	}
	
	public void writeString(string s)
	{
		if (s != null)
		{
			bw.Write(s);
		} else {
			// A null is written as an empty string, so it reads back as "" rather than null.
			bw.Write(string.Empty);
		}
	}
	
	public void writeStringList(ArrayList list)
	{
		int length = list.Count;
		writeInt(length);
		
		// Each element is cast to string as it is enumerated, so the list must hold only strings.
		foreach (string s in list)
		{
			this.writeString(s);	
		}
	}
	
	public void writeStringList(List<string> list)
	{
		int length = list.Count;
		writeInt(length);
		
		foreach (string s in list)
		{
			this.writeString(s);	
		}
	}
	
	public void writeDataStringList(DataStringList list)
	{
		int length = list.Count;
		writeInt(length);
		
		foreach (string s in list)
		{
			this.writeString(s);	
		}
	}
	public void writeStringTable(Hashtable ht)
	{
		int length = ht.Count;
		writeInt (length);
		
		// Hashtable order is unspecified; the reader rebuilds a keyed table, so order does not
		// matter.
		IDictionaryEnumerator ie = ht.GetEnumerator();
		while (ie.MoveNext())
		{
			string key = (string)ie.Key;
			string val = (string)ie.Value;

			this.writeString(key);
			this.writeString(val);
		}
	}
		
	/// <summary>
	/// Only null, string, Vector3, Vector2, int, float, DataStringList and byte[] values get their own
	/// type tag. Anything else is logged and written with the null tag, so it reads back as null.
	/// </summary>
	public void writePropertyTable(Hashtable ht)
	{
		int length = ht.Count;
		writeInt (length);
		
		IDictionaryEnumerator ie = ht.GetEnumerator();
		while (ie.MoveNext())
		{
			string key = (string)ie.Key;
			
			// The key goes through bw.Write directly, giving the same length-prefixed form that
			// readString expects.
			bw.Write(key);
			// Each branch writes the tag byte before the value, which readPropertyTable needs in
			// that order.
			if (ie.Value == null)
			{
				this.writeByte(DataTable.TYPE_DATA_STRING_NULL);
			}
			else if (ie.Value is string)
			{
				string val = (string)ie.Value;
				this.writeByte(DataTable.TYPE_STRING);
				this.writeString(val);
			}
			else if (ie.Value is Vector3)
			{
				Vector3 val = (Vector3)ie.Value;
				this.writeByte(DataTable.TYPE_VECTOR3);
				this.writeVector3(val);
			}
			else if (ie.Value is Vector2)
			{
				Vector2 val = (Vector2)ie.Value;
				this.writeByte(DataTable.TYPE_VECTOR2);
				this.writeVector2(val);
			}
			else if (ie.Value is int)
			{
				int val = (int)ie.Value;
				this.writeByte(DataTable.TYPE_INT);
				this.writeInt(val);
			}
			else if (ie.Value is float)
			{
				float val = (float)ie.Value;
				this.writeByte(DataTable.TYPE_FLOAT);
				this.writeFloat(val);
			}
			else if (ie.Value is DataStringList)
			{
				DataStringList val = (DataStringList)ie.Value;
				this.writeByte(DataTable.TYPE_DATA_STRING_LIST);
				this.writeDataStringList(val);
			}
			else if (ie.Value is byte[])
			{
				byte[] val = (byte[])ie.Value;
				this.writeByte(DataTable.TYPE_BYTE_ARRAY);
				this.writeByteArray(val);
			}
			else
			{
				MonoBehaviour.print(key+ " key - FileWriteStream Unknown (************************Type is: " + ie.Value.GetType());
				this.writeByte(DataTable.TYPE_DATA_STRING_NULL);
			}
		}
	}
		
}
