// Stand-in for the Unity engine's PlayerPrefs (the engine is not part of this project): keys and values in a plain text file, playerprefs.txt or $PLAYERPREFS_FILE.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> _values;

		static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

		/// <summary>The values, read from the file on first use; one "key\tvalue" a line, with \\, \n and \t escaped.</summary>
		static Dictionary<string, string> Values
		{
			get
			{
				if (_values == null)
				{
					_values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
							{
								_values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
							}
						}
					}
				}
				return _values;
			}
		}

		internal static void Forget()
		{
			_values = null;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			// Every key holds a single string, so a numeric text stored with SetString comes back
			// from GetInt, and an int comes back from GetString. The engine keeps each key's type
			// and gives the default when the types do not match.
			return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString(CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static void Save()
		{
			if (_values == null)
			{
				return;
			}
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in _values)
			{
				text.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
			}
			File.WriteAllText(FilePath, text.ToString());
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					b.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c == 'r' ? '\r' : c);
				}
				else
				{
					b.Append(s[i]);
				}
			}
			return b.ToString();
		}
	}
}
