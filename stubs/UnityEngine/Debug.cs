// Stand-in for Unity's engine: Debug prints one line a call (warnings and errors marked) .
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Print(Text(message));
		}

		public static void LogWarning(object message)
		{
			Print("Warning: " + Text(message));
		}

		public static void LogError(object message)
		{
			Print("Error: " + Text(message));
		}

		private static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		internal static void Print(string line)
		{
			Console.WriteLine(line);
		}
	}
}
