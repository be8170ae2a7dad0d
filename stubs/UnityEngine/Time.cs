// Stand-in for Unity's engine: Time, advanced by the host's fixed step (EngineHost.frameStep).
namespace UnityEngine
{
	public static class Time
	{
		public static float time
		{
			get { return (float)Engine.s_time; }
		}

		public static float deltaTime
		{
			get { return EngineHost.frameStep; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)Engine.s_time; }
		}

		public static float timeSinceLevelLoad
		{
			get { return (float)(Engine.s_time - Engine.s_levelLoadTime); }
		}
	}
}
