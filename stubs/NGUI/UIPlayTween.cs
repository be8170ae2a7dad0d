// Replacement for NGUI (a small working replacement written for this project): plays the tweens of a target object.
using UnityEngine;
using AnimationOrTween;

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public Direction playDirection = Direction.Forward;
	public bool includeChildren;

	// Plays the target's tweens (its own, or also its children's) forward or back;
	// a Reverse playDirection swaps the two, Toggle toggles each tween.
	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		if (playDirection == Direction.Reverse)
		{
			forward = !forward;
		}

		UITweener[] tweens = go.GetComponentsInChildren<UITweener>();
		for (int i = 0; i < tweens.Length; i++)
		{
			UITweener tw = tweens[i];
			if (!includeChildren && tw.gameObject != go)
			{
				continue;
			}
			if (playDirection == Direction.Toggle)
			{
				tw.Toggle();
			}
			else
			{
				tw.Play(forward);
			}
		}
	}
}
