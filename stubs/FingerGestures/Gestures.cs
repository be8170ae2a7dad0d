// Replacement for FingerGestures (a small working replacement written for this project): gesture events, the drag recognizer and unit helpers.
using UnityEngine;

public enum ContinuousGesturePhase
{
	None,
	Started,
	Updated,
	Ended,
}

// Sent as OnDrag / OnPan; the host fills it in.
public class DragGesture
{
	public ContinuousGesturePhase Phase;
	public Vector2 Position;
	public Vector2 DeltaMove;
}

// Sent as OnPinch: Delta is the change of the fingers' gap in pixels.
public class PinchGesture
{
	public ContinuousGesturePhase Phase;
	public float Delta;
}

// Sent as OnTwist: DeltaRotation in degrees.
public class TwistGesture
{
	public ContinuousGesturePhase Phase;
	public float DeltaRotation;
}

// A drag recognizer; while it is disabled the host sends none of its gestures.
public class DragRecognizer : MonoBehaviour
{
}

public static class FingerGesturesExtensions
{
	public static float Centimeters(this float pixels)
	{
		return pixels / Screen.dpi * 2.54f;
	}

	public static Vector2 Centimeters(this Vector2 pixels)
	{
		return pixels * (2.54f / Screen.dpi);
	}
}
