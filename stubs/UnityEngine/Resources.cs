// Stand-in for Unity's engine: Resources.Load reads Application.dataPath/Resources/PATH.prefab in the stand-in bundle format.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		private static Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		// The prefab's main asset (a prefab GameObject), or null when there is no such file; loaded once a file (again after EngineHost.Reset destroyed it).
		public static Object Load(string path)
		{
			// Only prefabs load here; Unity loads any asset type.
			string file = Path.Combine(Application.dataPath, "Resources", path + ".prefab");
			Object found;
			if (s_loaded.TryGetValue(file, out found) && found != null)
			{
				return found;
			}
			if (!File.Exists(file))
			{
				return null;
			}
			AssetBundle bundle = AssetBundle.Parse(File.ReadAllBytes(file));
			if (bundle == null)
			{
				return null;
			}
			found = bundle.mainAsset;
			s_loaded[file] = found;
			return found;
		}
	}
}
