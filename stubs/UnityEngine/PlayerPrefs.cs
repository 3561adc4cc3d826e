// Stand-in for the Unity engine: saved preferences, kept in a plain text file of "key<TAB>value" lines.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static string _filePath = Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.txt");
		private static Dictionary<string, string> _values;

		/// <summary>
		/// Where the preferences are kept; setting it reads them again from that file.
		/// </summary>
		public static string FilePath
		{
			get { return _filePath; }
			set { _filePath = value; _values = null; }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (_values == null)
				{
					_values = new Dictionary<string, string>();
					if (File.Exists(_filePath))
					{
						foreach (string line in File.ReadAllLines(_filePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
								_values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
						}
					}
				}
				return _values;
			}
		}

		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return Values.ContainsKey(key) && int.TryParse(Values[key], out value) ? value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			float value;
			return Values.ContainsKey(key) && float.TryParse(Values[key], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		/// <summary>
		/// Nothing reaches the file until Save; Unity also writes the preferences when the
		/// application quits.
		/// </summary>
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> entry in Values)
				lines.Add(Uri.EscapeDataString(entry.Key) + "\t" + Uri.EscapeDataString(entry.Value));
			File.WriteAllLines(_filePath, lines);
		}
	}
}
