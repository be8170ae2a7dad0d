/*
 * Flips the playDirection of this object's UIPlayTween: Forward becomes Reverse, and any other
 * value becomes Forward.
 */
using UnityEngine;

public class ToggleButton : MonoBehaviour 
{


	public void Toggle()
	{
		if (gameObject.GetComponent<UIPlayTween>().playDirection == AnimationOrTween.Direction.Forward)
		{
			gameObject.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Reverse;
		}
		else
		{
			gameObject.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Forward;
		}
	}
}
