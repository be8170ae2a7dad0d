/*
 * Shows the splash screen: it locks landscape orientation, plays the splash clip once after
 * soundTimeDelay seconds and loads the next level after sceneLoadDelay seconds.
 */
using UnityEngine;

public class SplashManager : SceneManager
{
	public AudioSource splashSoundSource;
	private bool hasSoundPlayed;
	private float startTime;
	public float soundTimeDelay = 2f;
	public float sceneLoadDelay = 3f;
	
	private void Start()
	{
		startTime = Time.time;
		Screen.orientation = ScreenOrientation.LandscapeRight;
	}

	private void Update()
	{
		// hasSoundPlayed limits the clip to one play.
		if(!hasSoundPlayed && Time.time > startTime + soundTimeDelay)
		{
			splashSoundSource.PlayOneShot(splashSoundSource.clip);
			hasSoundPlayed = true;
		}
		
		if(Time.time > startTime + sceneLoadDelay)
			Application.LoadLevel(Application.loadedLevel + 1);
	}
}
