// Replacement for NGUI (a small working replacement written for this project): the languages of Resources/Localization.txt.
using System.IO;
using System.Linq;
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
			string[] columns = File.ReadLines(path).First().Split(',');
			return columns.Skip(1).ToArray();
		}
	}

	// The chosen language; the first known one until another is chosen.
	public static string language
	{
		get
		{
			if (mLanguage == null && knownLanguages != null)
			{
				return knownLanguages[0];
			}
			return mLanguage;
		}
		set
		{
			mLanguage = value;
		}
	}
}
