// Stands in for NGUI's Localization: the chosen language and the key-to-text table read from the
// "Localization" CSV in Resources (first row: KEY and the language names).
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	static string mLanguage;
	static Dictionary<string, string[]> mDictionary;
	static string[] mLanguages = new string[0];

	public static string language
	{
		get
		{
			if (string.IsNullOrEmpty(mLanguage))
				mLanguage = PlayerPrefs.GetString("Language", "English");
			return mLanguage;
		}
		set
		{
			if (mLanguage == value)
				return;
			mLanguage = value;
			PlayerPrefs.SetString("Language", value);
			UIRoot.Broadcast("OnLocalize");
		}
	}

	static void Load()
	{
		mDictionary = new Dictionary<string, string[]>();
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null || string.IsNullOrEmpty(asset.text))
			return;
		string[] lines = asset.text.Replace("\r", "").Split('\n');
		if (lines.Length == 0)
			return;
		string[] header = lines[0].Split(',');
		mLanguages = new string[header.Length - 1];
		System.Array.Copy(header, 1, mLanguages, 0, mLanguages.Length);
		for (int i = 1; i < lines.Length; ++i)
		{
			// Every comma splits the row, quoted or not, so a comma inside a text shifts the later
			// languages along; NGUI's CSV reader keeps quoted fields whole.
			string[] cells = lines[i].Split(',');
			if (cells.Length < 2 || string.IsNullOrEmpty(cells[0]))
				continue;
			string[] values = new string[cells.Length - 1];
			System.Array.Copy(cells, 1, values, 0, values.Length);
			mDictionary[cells[0]] = values;
		}
	}

	public static string Get(string key)
	{
		if (string.IsNullOrEmpty(key))
			return key;
		if (mDictionary == null)
			Load();
		string[] values;
		int index = System.Array.IndexOf(mLanguages, language);
		if (index >= 0 && mDictionary.TryGetValue(key, out values) && index < values.Length)
			return values[index];
		return key;
	}
}
