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

		// Counts for checks: Play calls, PlayOneShot calls, and the clip PlayOneShot last played.
		public int playCount;
		public int playOneShotCount;
		public AudioClip lastOneShotClip;

		private bool m_playing;

		public bool isPlaying
		{
			get { return m_playing; }
		}

		public void Play()
		{
			m_playing = true;
			playCount++;
		}

		public void Stop()
		{
			m_playing = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1.0f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			playOneShotCount++;
			lastOneShotClip = clip;
		}
	}
}
