// Replacement for NGUI (a small working replacement written for this project): the languages of Resources/Localization.txt.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Localization
{
	static string mLanguage;

	// The languages named by the header row (KEY,English,French...) of Localization.txt, or null without one.
	public static string[] knownLanguages
	{
		get
		{
			string path = Application.dataPath + "/Resources/Localization.txt";
			if (!File.Exists(path))
			{
				return null;
			}
			string header = null;
			using (StreamReader reader = new StreamReader(path))
			{
				header = reader.ReadLine();
			}
			if (header == null)
			{
				return null;
			}

			string[] columns = header.Split(',');
			List<string> languages = new List<string>();
			for (int i = 1; i < columns.Length; i++)
			{
				string name = columns[i].Trim().Trim('"');
				if (name.Length > 0)
				{
					languages.Add(name);
				}
			}
			return languages.ToArray();
		}
	}

	// The chosen language; the first known one until another is chosen.
	public static string language
	{
		get
		{
			string[] languages = knownLanguages;
			if (languages == null)
			{
				return mLanguage;
			}
			if (mLanguage != null && System.Array.IndexOf(languages, mLanguage) >= 0)
			{
				return mLanguage;
			}
			return languages.Length > 0 ? languages[0] : null;
		}
		set
		{
			mLanguage = value;
		}
	}
}
