using UnityEngine;

/// <summary>
/// Simple example script of how a button can be used to toggle the visibility of a game object.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick ()
	{
		// Each click sets target to state; it does not toggle. A null target is ignored.
		if (target != null) NGUITools.SetActive(target, state);
	}
}
