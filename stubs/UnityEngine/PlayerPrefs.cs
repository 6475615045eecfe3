// Stands in for the Unity engine's preference store (UnityEngine.PlayerPrefs), kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Keeps preferences in a dictionary loaded on first use from a tab-separated text file, with
	/// keys and string values in Base64. Each change marks the store dirty, and the file is written
	/// only when Save or Flush runs.
	/// </summary>
	public class PlayerPrefs
	{
		private static Dictionary<string, object> s_Values;
		private static bool s_Dirty;

		private static string FilePath
		{
			get { return Path.Combine(EngineHost.PersistentDataPath, "PlayerPrefs.txt"); }
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = Load();
				}
				return s_Values;
			}
		}

		internal static void Reload()
		{
			s_Values = null;
			s_Dirty = false;
		}

		private static Dictionary<string, object> Load()
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			string path = FilePath;
			if (!File.Exists(path))
			{
				return values;
			}
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string key = Decode(parts[1]);
				switch (parts[0])
				{
					case "i":
						values[key] = int.Parse(parts[2], CultureInfo.InvariantCulture);
						break;
					case "f":
						values[key] = float.Parse(parts[2], CultureInfo.InvariantCulture);
						break;
					case "s":
						values[key] = Decode(parts[2]);
						break;
				}
			}
			return values;
		}

		private static string Encode(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
		}

		private static string Decode(string text)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(text));
		}

		internal static void Flush()
		{
			if (s_Dirty)
			{
				Save();
			}
		}

		public static void Save()
		{
			if (s_Values == null)
			{
				return;
			}
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in s_Values)
			{
				if (pair.Value is int)
				{
					text.Append("i\t").Append(Encode(pair.Key)).Append('\t').Append(((int)pair.Value).ToString(CultureInfo.InvariantCulture));
				}
				else if (pair.Value is float)
				{
					text.Append("f\t").Append(Encode(pair.Key)).Append('\t').Append(((float)pair.Value).ToString("R", CultureInfo.InvariantCulture));
				}
				else
				{
					text.Append("s\t").Append(Encode(pair.Key)).Append('\t').Append(Encode((string)pair.Value));
				}
				text.Append('\n');
			}
			Directory.CreateDirectory(EngineHost.PersistentDataPath);
			File.WriteAllText(FilePath, text.ToString());
			s_Dirty = false;
		}

		private static void Set(string key, object value)
		{
			Values[key] = value;
			s_Dirty = true;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? string.Empty);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
			{
				s_Dirty = true;
			}
		}

		public static void DeleteAll()
		{
			Values.Clear();
			s_Dirty = true;
		}
	}
}
