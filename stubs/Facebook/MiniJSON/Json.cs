// Stand-in for MiniJSON as shipped in the Facebook SDK (Facebook.MiniJSON): a small JSON reader.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Facebook.MiniJSON
{
	/// <summary>
	/// Reads JSON into Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long, double,
	/// bool and null. Text that is not JSON gives null.
	/// </summary>
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			int iPos = 0;
			try
			{
				object oValue = ReadValue(json, ref iPos);
				SkipSpace(json, ref iPos);
				// Text left after the first value gives null in this stub, unlike MiniJSON, which
				// returns that first value and ignores the rest. For example, "[1] x" gives null
				// here, while "[1]  " still gives the list, because the trailing whitespace is
				// skipped first.
				return iPos == json.Length ? oValue : null;
			}
			catch (System.Exception e) when (e is System.FormatException || e is System.IndexOutOfRangeException || e is System.ArgumentOutOfRangeException)
			{
				return null;
			}
		}

		private static void SkipSpace(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i]))
			{
				i++;
			}
		}

		private static object ReadValue(string s, ref int i)
		{
			SkipSpace(s, ref i);
			char c = s[i];
			if (c == '{')
			{
				Dictionary<string, object> dtObject = new Dictionary<string, object>();
				i++;
				SkipSpace(s, ref i);
				if (s[i] == '}')
				{
					i++;
					return dtObject;
				}
				while (true)
				{
					SkipSpace(s, ref i);
					if (s[i] != '"')
					{
						throw new System.FormatException();
					}
					string sKey = ReadString(s, ref i);
					SkipSpace(s, ref i);
					Expect(s, ref i, ':');
					dtObject[sKey] = ReadValue(s, ref i);
					SkipSpace(s, ref i);
					if (s[i] == '}')
					{
						i++;
						return dtObject;
					}
					Expect(s, ref i, ',');
				}
			}
			if (c == '[')
			{
				List<object> lsArray = new List<object>();
				i++;
				SkipSpace(s, ref i);
				if (s[i] == ']')
				{
					i++;
					return lsArray;
				}
				while (true)
				{
					lsArray.Add(ReadValue(s, ref i));
					SkipSpace(s, ref i);
					if (s[i] == ']')
					{
						i++;
						return lsArray;
					}
					Expect(s, ref i, ',');
				}
			}
			if (c == '"')
			{
				return ReadString(s, ref i);
			}
			if (ReadWord(s, ref i, "true"))
			{
				return true;
			}
			if (ReadWord(s, ref i, "false"))
			{
				return false;
			}
			if (ReadWord(s, ref i, "null"))
			{
				return null;
			}
			return ReadNumber(s, ref i);
		}

		private static void Expect(string s, ref int i, char c)
		{
			if (s[i] != c)
			{
				throw new System.FormatException();
			}
			i++;
		}

		private static bool ReadWord(string s, ref int i, string sWord)
		{
			if (string.CompareOrdinal(s, i, sWord, 0, sWord.Length) != 0)
			{
				return false;
			}
			i += sWord.Length;
			return true;
		}

		private static string ReadString(string s, ref int i)
		{
			StringBuilder cBuilder = new StringBuilder();
			i++;
			while (s[i] != '"')
			{
				char c = s[i++];
				if (c != '\\')
				{
					cBuilder.Append(c);
					continue;
				}
				c = s[i++];
				switch (c)
				{
					case 'b': cBuilder.Append('\b'); break;
					case 'f': cBuilder.Append('\f'); break;
					case 'n': cBuilder.Append('\n'); break;
					case 'r': cBuilder.Append('\r'); break;
					case 't': cBuilder.Append('\t'); break;
					case 'u':
						cBuilder.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber));
						i += 4;
						break;
					default: cBuilder.Append(c); break;
				}
			}
			i++;
			return cBuilder.ToString();
		}

		/// <summary>
		/// A whole number becomes a long, any other number a double.
		/// </summary>
		private static object ReadNumber(string s, ref int i)
		{
			int iStart = i;
			while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0)
			{
				i++;
			}
			string sNumber = s.Substring(iStart, i - iStart);
			long lValue;
			if (long.TryParse(sNumber, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out lValue))
			{
				return lValue;
			}
			return double.Parse(sNumber, NumberStyles.Float, CultureInfo.InvariantCulture);
		}
	}
}
