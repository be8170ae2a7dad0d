/*
 * Hands a list of components to the EffectManager on the ApplicationManager object in Start. The
 * list is filled in the editor or through AddEffect.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectAdder : MonoBehaviour 
{
	private EffectManager effectManager;
	public List<MonoBehaviour> effects = new List<MonoBehaviour>();

	// Use this for initialization
	void Start () {
		effectManager = GameObject.Find("ApplicationManager").GetComponent<EffectManager> ();
		RegisterEffects();
	}

	void Update () {
	
	}

	/// <summary>
	/// Entries added after Start are only registered by a further RegisterEffects call.
	/// </summary>
	public void AddEffect(MonoBehaviour a_effect){
		effects.Add (a_effect);
	}

	public void RegisterEffects()
	{
		for (int i = 0; i < effects.Count; i++) 
		{
			effectManager.RegisterEffect(effects[i]);
		}
	}
}
