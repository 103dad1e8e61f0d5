using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Ord.Common
{
	/// <summary>
	/// Parsing, CSV loading, time and point-string helpers shared by the masters, packets and servers.
	/// </summary>
	public static class Utility
	{
		private static readonly Random s_random = new Random();
		private static readonly DateTime s_unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// The number in s, or def when s is not an int.
		/// </summary>
		public static int TryParseInt(string s, int def = 0)
		{
			int value;
			return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : def;
		}

		public static byte TryParseByte(string s, byte def = 0)
		{
			byte value;
			return byte.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : def;
		}

		public static short TryParseShort(string s, short def = 0)
		{
			short value;
			return short.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : def;
		}

		public static uint TryParseUint(string s, uint def = 0)
		{
			uint value;
			return uint.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : def;
		}

		public static float TryParseFloat(string s, float def = 0f)
		{
			float value;
			return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : def;
		}

		/// <summary>
		/// Reads a CSV file into rows keyed by their line order (see ConvertCSVStringToDictionary).
		/// </summary>
		public static bool ConvertCSVToDictionary(string filePath, out Dictionary<int, string[]> dict)
		{
			dict = new Dictionary<int, string[]>();
			if (!File.Exists(filePath))
				return false;
			return ConvertCSVStringToDictionary(File.ReadAllText(filePath, Encoding.UTF8), out dict);
		}

		/// <summary>
		/// Reads a CSV file of "id,text" rows into texts keyed by id.
		/// </summary>
		public static bool ConvertCSVToDictionary(string filePath, out Dictionary<int, string> dict)
		{
			dict = new Dictionary<int, string>();
			if (!File.Exists(filePath))
				return false;
			return ConvertCSVStringToDictionary(File.ReadAllText(filePath, Encoding.UTF8), out dict);
		}

		/// <summary>
		/// Rows whose first column is an integer ID, keyed by their order; other rows (headers) are skipped.
		/// </summary>
		public static bool ConvertCSVStringToDictionary(string text, out Dictionary<int, string[]> dict)
		{
			dict = new Dictionary<int, string[]>();
			if (text == null)
				return false;
			int id;
			foreach (string[] row in ParseCSV(text))
			{
				if (int.TryParse(row[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
					dict.Add(dict.Count, row);
			}
			return true;
		}

		/// <summary>
		/// The second column of each row keyed by the row's integer ID; other rows (headers) are skipped.
		/// </summary>
		public static bool ConvertCSVStringToDictionary(string text, out Dictionary<int, string> dict)
		{
			dict = new Dictionary<int, string>();
			if (text == null)
				return false;
			int id;
			foreach (string[] row in ParseCSV(text))
			{
				if (int.TryParse(row[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
					dict[id] = row.Length > 1 ? row[1] : "";
			}
			return true;
		}

		/// <summary>
		/// Splits CSV text into rows of fields; a quoted field may hold commas, line breaks and doubled quotes.
		/// </summary>
		private static List<string[]> ParseCSV(string text)
		{
			var rows = new List<string[]>();
			var fields = new List<string>();
			var field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (quoted)
				{
					if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
					else if (c == '"') quoted = false;
					else field.Append(c);
				}
				else if (c == '"') quoted = true;
				else if (c == ',') { fields.Add(field.ToString()); field.Clear(); }
				else if (c == '\n' || c == '\r')
				{
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
					fields.Add(field.ToString()); field.Clear();
					if (fields.Count > 1 || fields[0].Length > 0) rows.Add(fields.ToArray());
					fields.Clear();
				}
				else field.Append(c);
			}
			fields.Add(field.ToString());
			if (fields.Count > 1 || fields[0].Length > 0) rows.Add(fields.ToArray());
			return rows;
		}

		/// <summary>
		/// Seconds from 1970-01-01 UTC.
		/// </summary>
		public static long UnixTime(DateTime time)
		{
			return (long)(time.ToUniversalTime() - s_unixEpoch).TotalSeconds;
		}

		/// <summary>
		/// The player ID shown for a user: the prefix, the user ID and check_digits digits of the sum of its digits.
		/// </summary>
		public static string UserId2PlayerId(int user_id, string prefix, int check_digits)
		{
			string id = user_id.ToString(CultureInfo.InvariantCulture);
			int sum = 0;
			foreach (char c in id)
				sum += c - '0';
			int modulo = 1;
			for (int i = 0; i < check_digits; i++)
				modulo *= 10;
			return prefix + id + (sum % modulo).ToString("D" + check_digits, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The six points as "godgame,arena,event,black,godrank,emPoint".
		/// </summary>
		public static string EncodePointString(int godgame, int arena, int eventPoint, int black, int godrank, int emPoint)
		{
			return string.Join(",", new int[] { godgame, arena, eventPoint, black, godrank, emPoint });
		}

		/// <summary>
		/// Reads the first count points of an EncodePointString string; false when it holds fewer or a non-number.
		/// </summary>
		public static bool DecodePointString(string s, out int godgame, out int arena, out int eventPoint, out int black, out int godrank, out int emPoint, int count)
		{
			var points = new int[6];
			godgame = arena = eventPoint = black = godrank = emPoint = 0;
			if (s == null)
				return false;
			string[] parts = s.Split(',');
			if (parts.Length < count || count > points.Length)
				return false;
			for (int i = 0; i < count; i++)
			{
				if (!int.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out points[i]))
					return false;
			}
			godgame = points[0];
			arena = points[1];
			eventPoint = points[2];
			black = points[3];
			godrank = points[4];
			emPoint = points[5];
			return true;
		}

		/// <summary>
		/// Splits total materials into three kinds: a share between mat1_rate_bot and mat1_rate_top for the
		/// first, between mat2_rate_bot and mat2_rate_top for the second, the rest for the third.
		/// </summary>
		public static void CalcMatNum(out int mat1, out int mat2, out int mat3, int total,
			float mat1_rate_bot, float mat1_rate_top, float mat2_rate_bot, float mat2_rate_top)
		{
			double rate1, rate2;
			lock (s_random)
			{
				rate1 = mat1_rate_bot + (mat1_rate_top - mat1_rate_bot) * s_random.NextDouble();
				rate2 = mat2_rate_bot + (mat2_rate_top - mat2_rate_bot) * s_random.NextDouble();
			}
			mat1 = Math.Min(total, Math.Max(0, (int)(total * rate1)));
			mat2 = Math.Min(total - mat1, Math.Max(0, (int)(total * rate2)));
			mat3 = total - mat1 - mat2;
		}

		/// <summary>
		/// Shuffles the array in place.
		/// </summary>
		public static void Shuffle<T>(ref T[] array)
		{
			lock (s_random)
			{
				for (int i = array.Length - 1; i > 0; i--)
				{
					int j = s_random.Next(i + 1);
					T tmp = array[i];
					array[i] = array[j];
					array[j] = tmp;
				}
			}
		}

		/// <summary>
		/// The values joined by commas, for logs.
		/// </summary>
		public static string ToStringArray<T>(this IEnumerable<T> values)
		{
			return values == null ? "" : string.Join(",", values.Select(x => Convert.ToString(x, CultureInfo.InvariantCulture)));
		}
	}
}
