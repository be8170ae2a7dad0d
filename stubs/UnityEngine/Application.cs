// Stand-in for Unity's engine: Application (levels, quit, paths, reachability).
namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel
		{
			get { return Engine.s_loadedLevel; }
		}

		// Asks for the level; it loads at the end of the frame, or at once outside a frame.
		public static void LoadLevel(int index)
		{
			Engine.RequestLevel(index);
		}

		public static void Quit()
		{
			EngineHost.quitRequested = true;
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static string dataPath
		{
			get { return EngineHost.dataPath; }
		}

		public static string streamingAssetsPath
		{
			get { return EngineHost.dataPath + "/StreamingAssets"; }
		}

		public static string persistentDataPath
		{
			get { return EngineHost.persistentDataPath; }
		}
	}
}
