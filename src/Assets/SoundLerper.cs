/*
 * Fades the AudioSource volume over a duration, from its value when StartLerp is called to a
 * target, advancing in Update.
 */
using UnityEngine;

public class SoundLerper : MonoBehaviour 
{

	private AudioSource audioSource;
	private float fDuration = 2.0f;
	private float fLerpVal = 0.0f;
	private float fTimer = 0.0f;
	private float fStartVal = 0.0f;
	private float fTargetVal = 1.0f;
	private bool bLerping = false;

	void Start () 
	{

	
		audioSource = gameObject.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	    if (bLerping == true)
		{
			fTimer += Time.deltaTime;

			fLerpVal = fTimer/fDuration;

			// Mathf.Lerp clamps the fraction to 1, so once fTimer passes fDuration the volume
			// holds at the target.
			audioSource.volume = Mathf.Lerp(fStartVal,fTargetVal,fLerpVal);
		}
	}

	public void StartLerp(float a_target, float a_duration)
	{
		fDuration = a_duration;
		if (audioSource != null)
		{ 
			fStartVal = audioSource.volume;
		}
		fTargetVal = a_target;
		bLerping = true;
		fTimer = 0.0f;
	}
}
