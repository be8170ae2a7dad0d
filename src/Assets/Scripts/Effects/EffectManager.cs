/*
 * Switches effects on and off together: every child of the EffectHolder object, plus any objects
 * or components registered later. The O key turns them all on and the P key turns them all off.
 * Start collects the children and then disables everything, so effects begin hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour 
{
	public List<GameObject> toggleableObjects = new List<GameObject>();
	public List<MonoBehaviour> toggleableComponents = new List<MonoBehaviour>();

	private GameObject m_effectsObject;

	public ParticleSystem m_wipeParticles;

	public bool bDebug;

	void Start () 
    {
		m_effectsObject = GameObject.Find("EffectHolder");

		for(int i = 0; i < m_effectsObject.transform.childCount; i++)
		{
			toggleableObjects.Add(m_effectsObject.transform.GetChild(i).gameObject);
		}

		ToggleAllEffects(false);
	}

	void Update () 
    {
		if (Input.GetKeyDown(KeyCode.O))
		{
			ToggleAllEffects(true);
		}

		if (Input.GetKeyDown(KeyCode.P))
		{
			ToggleAllEffects(false);
		}
	}

	public void ToggleAllEffects(bool a_bState)
	{
		for(int i = 0; i < toggleableObjects.Count; i++)
		{
			ToggleGameObject(toggleableObjects[i], a_bState);
		}

		for (int i = 0; i < toggleableComponents.Count; i++) 	
		{
			ToggleComponent(toggleableComponents[i], a_bState);
		}
	}

	/// <summary>
	/// Null entries in toggleableComponents are skipped, whereas ToggleGameObject has no such
	/// check.
	/// </summary>
	void ToggleComponent(MonoBehaviour a_component, bool a_bState)
	{
		if(a_component != null)
		{
			a_component.enabled = a_bState;
		}
	}

	void ToggleGameObject(GameObject a_object, bool a_bState)
	{
		a_object.SetActive(a_bState);
	}

	/// <summary>
	/// An object registered after Start keeps its current active state until the next
	/// ToggleAllEffects call.
	/// </summary>
	public void RegisterEffect(GameObject a_object)
	{
		toggleableObjects.Add(a_object);
	}

	public void RegisterEffect(MonoBehaviour a_component)
	{
		toggleableComponents.Add(a_component);
	}

	public void PlayParticles()
	{
		if(m_wipeParticles != null)
		{
			m_wipeParticles.Play();
		}
	}
}
