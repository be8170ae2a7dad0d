// Stand-in for Unity's engine: plain components and helpers that only hold their values.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
	}

	public class ParticleSystem : Component
	{
		public void Play()
		{
		}
	}

	public class Rigidbody : Component
	{
		public bool freezeRotation;
	}

	// Immediate-mode GUI: nothing is drawn.
	public static class GUI
	{
		public static void Label(Rect position, string text)
		{
		}
	}
}
