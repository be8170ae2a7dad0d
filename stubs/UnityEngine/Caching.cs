// Stand-in for Unity's engine: the bundle cache is a folder under Application.persistentDataPath (files stay between runs).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Caching
	{
		public static bool ready
		{
			// Always true here; in Unity, ready can be false until the cache has been set up.
			get { return true; }
		}

		public static long spaceOccupied
		{
			get
			{
				string folder = Folder();
				if (!Directory.Exists(folder))
				{
					return 0;
				}
				long total = 0;
				foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
				{
					total += new FileInfo(file).Length;
				}
				return total;
			}
		}

		public static bool IsVersionCached(string url, int version)
		{
			return File.Exists(PathFor(url, version));
		}

		public static bool CleanCache()
		{
			string folder = Folder();
			if (Directory.Exists(folder))
			{
				Directory.Delete(folder, true);
			}
			return true;
		}

		internal static string Folder()
		{
			return Path.Combine(Application.persistentDataPath, "Cache");
		}

		// One file a url and version.
		internal static string PathFor(string url, int version)
		{
			byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(url));
			string key = Convert.ToHexString(hash).Substring(0, 32).ToLowerInvariant();
			return Path.Combine(Folder(), key + "_" + version + ".unity3d");
		}
	}
}
