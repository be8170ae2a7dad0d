// Stand-in for Unity's engine: Input (mouse, keys, touches, gyroscope as the host sets them), Touch, Gyroscope, KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static bool s_buttonDown;
		internal static bool s_buttonUp;
		internal static bool s_buttonHeld;
		internal static Vector3 s_mousePosition;
		internal static HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		internal static Touch[] s_touches = new Touch[0];
		internal static Gyroscope s_gyro = new Gyroscope();

		public static Vector3 mousePosition
		{
			get { return s_mousePosition; }
		}

		// Button 0 only (the host's pointer).
		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_buttonDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_buttonUp;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_keysDown.Contains(key);
		}

		public static Touch[] touches
		{
			get { return (Touch[])s_touches.Clone(); }
		}

		public static Gyroscope gyro
		{
			get { return s_gyro; }
		}

		// The one-frame flags end with the frame.
		internal static void EndFrame()
		{
			s_buttonDown = false;
			s_buttonUp = false;
			s_keysDown.Clear();
		}

		internal static void ResetState()
		{
			EndFrame();
			s_buttonHeld = false;
			s_mousePosition = Vector3.zero;
			s_touches = new Touch[0];
			s_gyro = new Gyroscope();
		}
	}

	public class Gyroscope
	{
		internal Quaternion m_attitude = Quaternion.identity;

		public bool enabled;

		public Quaternion attitude
		{
			// Stays identity until the host sets m_attitude, unlike Unity, which reads the
			// device's gyroscope sensor.
			get { return m_attitude; }
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended
	}

	// Settable so that the host can make touches.
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		Escape = 27,
		A = 97,
		B = 98,
		C = 99,
		D = 100,
		E = 101,
		F = 102,
		G = 103,
		H = 104,
		I = 105,
		J = 106,
		K = 107,
		L = 108,
		M = 109,
		N = 110,
		O = 111,
		P = 112,
		Q = 113,
		R = 114,
		S = 115,
		T = 116,
		U = 117,
		V = 118,
		W = 119,
		X = 120,
		Y = 121,
		Z = 122
	}
}
