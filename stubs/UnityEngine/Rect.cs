// Stand-in for Unity's engine: Rect (a screen rectangle; src only passes it to GUI.Label).
namespace UnityEngine
{
	/// <summary>
	/// Holds no position or size here, unlike Unity's Rect.
	/// </summary>
	public struct Rect
	{
	}
}
