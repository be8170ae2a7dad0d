// Stand-in for Unity's engine: PlayerPrefs kept in a file under Application.persistentDataPath (written on each change).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> s_values;
		private static string s_loadedFrom;

		private static string FilePath()
		{
			return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		}

		// The values of the file of the current persistentDataPath, read when first needed.
		private static Dictionary<string, string> Values()
		{
			string path = FilePath();
			if (s_values == null || s_loadedFrom != path)
			{
				s_values = new Dictionary<string, string>();
				s_loadedFrom = path;
				if (File.Exists(path))
				{
					s_values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
				}
			}
			return s_values;
		}

		private static void Write()
		{
			string path = FilePath();
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonSerializer.Serialize(s_values));
		}

		internal static void ResetState()
		{
			s_values = null;
			s_loadedFrom = null;
		}

		public static bool HasKey(string key)
		{
			return Values().ContainsKey(key);
		}

		public static string GetString(string key)
		{
			string value;
			Values().TryGetValue(key, out value);
			return value ?? string.Empty;
		}

		public static void SetString(string key, string value)
		{
			Values()[key] = value;
			Write();
		}

		public static void DeleteAll()
		{
			Values().Clear();
			Write();
		}
	}
}
