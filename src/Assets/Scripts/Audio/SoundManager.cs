/*
 * Adds a SoundLerper to every child of the scene object named SoundHolder and keeps them in
 * soundLerpers. TurnOffAudio and TurnOnAudio start all of them lerping to 0 or 1, passing the same
 * delay argument to each. Start sends every one to 0 with a delay of 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour 
{
	private GameObject m_audioObject;

	public List<SoundLerper> soundLerpers = new List<SoundLerper>();

	void Start () 
    {
		m_audioObject = GameObject.Find("SoundHolder");
		
		for(int i = 0; i < m_audioObject.transform.childCount; i++)
		{
			m_audioObject.transform.GetChild(i).gameObject.AddComponent<SoundLerper>();
			soundLerpers.Add(m_audioObject.transform.GetChild(i).GetComponent<SoundLerper>());
		}

		TurnOffAudio(0.0f);
    }

	void Update () 
    {
    }

	public void TurnOffAudio(float a_fDelay)
	{
		for (int i = 0; i < soundLerpers.Count; i++) 
		{
			soundLerpers[i].StartLerp(0.0f, a_fDelay);
		}
	}

	public void TurnOnAudio(float a_fDelay)
	{
		for (int i = 0; i < soundLerpers.Count; i++) 
		{
			soundLerpers[i].StartLerp(1.0f, a_fDelay);
		}
	}
}
