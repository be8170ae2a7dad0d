/*
 * Shared static settings: PropertyLoader prefixes finalDataPath to download URLs and runs its
 * coroutines on coroutineManager, which must be assigned first.
 */
using UnityEngine;

//////////////////////////////////////////////////////////////////////////////////////////
public static class ApplicationSettings
{
	public static CoroutineManager coroutineManager;
	public static string finalDataPath = string.Empty;
	public static string currentPlatform = string.Empty;
}
