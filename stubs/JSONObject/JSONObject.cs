// Stands in for the JSONObject class (a JSON reader for Unity): parses a JSON text into a tree of JSONObjects.
// A string's str is the text between its quotes as written (escapes are kept; callers strip backslashes themselves).
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>One JSON value: object, array, string, number, bool or null.</summary>
public class JSONObject
{
	/// <summary>The values of an array, or of an object (in the order of its keys).</summary>
	public List<JSONObject> list;
	/// <summary>A string's text as written between the quotes.</summary>
	public string str;
	/// <summary>A number's value.</summary>
	public float n;

	List<string> m_lKeys;
	string m_sText;

	JSONObject() { }

	/// <summary>Parses the text; what cannot be read is left out.</summary>
	public JSONObject(string str)
	{
		int i = 0;
		m_sText = str ?? "";
		Parse(m_sText, ref i, this);
	}

	/// <summary>The JSON text it was read from.</summary>
	public override string ToString() { return m_sText; }

	/// <summary>The value of the object's field, or null.</summary>
	public JSONObject GetField(string name)
	{
		if (m_lKeys == null) return null;
		int i = m_lKeys.IndexOf(name);
		return i < 0 ? null : list[i];
	}

	public JSONObject this[string index] { get { return GetField(index); } }

	static void SkipSpace(string s, ref int i)
	{
		while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
	}

	static void Parse(string s, ref int i, JSONObject o)
	{
		SkipSpace(s, ref i);
		if (i >= s.Length) return;
		char c = s[i];
		if (c == '{' || c == '[')
		{
			bool bObject = c == '{';
			o.list = new List<JSONObject>();
			if (bObject) o.m_lKeys = new List<string>();
			i++;
			while (true)
			{
				SkipSpace(s, ref i);
				if (i >= s.Length) return;
				if (s[i] == (bObject ? '}' : ']')) { i++; return; }
				if (s[i] == ',') { i++; continue; }
				if (bObject)
				{
					string sKey = ReadString(s, ref i);
					SkipSpace(s, ref i);
					if (i < s.Length && s[i] == ':') i++;
					o.m_lKeys.Add(sKey);
				}
				var oValue = new JSONObject();
				int iStart = i;
				Parse(s, ref i, oValue);
				if (i == iStart) i++;
				o.list.Add(oValue);
			}
		}
		if (c == '"') { o.str = ReadString(s, ref i); return; }
		int iEnd = i;
		while (iEnd < s.Length && ",}] \t\r\n".IndexOf(s[iEnd]) < 0) iEnd++;
		string sWord = s.Substring(i, iEnd - i);
		i = iEnd;
		if (sWord != "true" && sWord != "false" && sWord != "null") float.TryParse(sWord, NumberStyles.Float, CultureInfo.InvariantCulture, out o.n);
	}

	static string ReadString(string s, ref int i)
	{
		if (i >= s.Length || s[i] != '"') return "";
		int iStart = ++i;
		while (i < s.Length && s[i] != '"') i += s[i] == '\\' ? 2 : 1;
		string sText = s.Substring(iStart, Math.Min(i, s.Length) - iStart);
		i++;
		return sText;
	}
}
