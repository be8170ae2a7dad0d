// Replacement for NGUI (a small working replacement written for this project): plays the tweens of a target object.
using UnityEngine;
using AnimationOrTween;

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public Direction playDirection = Direction.Forward;

	// Plays the target's own tweens forward or back; a Reverse playDirection swaps the two.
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
			if (tweens[i].gameObject == go)
			{
				tweens[i].Play(forward);
			}
		}
	}
}
