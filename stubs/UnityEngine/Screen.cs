// Stand-in for Unity's engine: Screen and SystemInfo, as the host sets them.
namespace UnityEngine
{
	public static class Screen
	{
		public static bool showCursor = true;
		public static bool lockCursor;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;

		/// <summary>
		/// Width, height and dpi are fixed at 1024 by 768 and 96, unlike Unity, which reports the
		/// real display.
		/// </summary>
		public static int width
		{
			get { return 1024; }
		}

		public static int height
		{
			get { return 768; }
		}

		public static float dpi
		{
			get { return 96f; }
		}

		internal static void ResetState()
		{
			showCursor = true;
			lockCursor = false;
			orientation = ScreenOrientation.LandscapeLeft;
		}
	}

	public static class SystemInfo
	{
		public static bool supportsGyroscope
		{
			get { return EngineHost.supportsGyroscope; }
		}
	}
}
