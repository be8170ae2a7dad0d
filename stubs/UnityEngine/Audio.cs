// Stand-in for Unity's engine: audio sources hold their values and count plays (no sound).
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1.0f;
		public bool loop;

		// Counts for checks: PlayOneShot calls, and the clip PlayOneShot last played.
		public int playOneShotCount;
		public AudioClip lastOneShotClip;

		public void PlayOneShot(AudioClip clip)
		{
			playOneShotCount++;
			lastOneShotClip = clip;
		}
	}
}
