// Replacement for NGUI (a small working replacement written for this project): tweens (UITweener, TweenAlpha, TweenPosition).
using UnityEngine;
using AnimationOrTween;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float mFactor;
	// Signed: below zero the tween runs back.
	float mAmountPerDelta = 1f;

	float amountPerDelta
	{
		get { return duration > 0f ? 1f / duration : 1000f; }
	}

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}

	public Direction direction
	{
		get { return mAmountPerDelta < 0f ? Direction.Reverse : Direction.Forward; }
	}

	protected void Update()
	{
		float step = (mAmountPerDelta < 0f ? -amountPerDelta : amountPerDelta) * Time.deltaTime;
		tweenFactor = mFactor + step;

		bool finished = duration <= 0f || (step >= 0f && mFactor >= 1f) || (step < 0f && mFactor <= 0f);
		Sample(mFactor, finished);
		if (finished)
		{
			enabled = false;
		}
	}

	public void Sample(float factor, bool isFinished)
	{
		factor = factor < 0f ? 0f : (factor > 1f ? 1f : factor);
		OnUpdate(factor, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward)
	{
		mAmountPerDelta = forward ? amountPerDelta : -amountPerDelta;
		enabled = true;
	}

	// Back to the start of the current direction.
	public void ResetToBeginning()
	{
		mFactor = mAmountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public virtual void SetStartToCurrentValue()
	{
	}

	public virtual void SetEndToCurrentValue()
	{
	}

	// Adds (or gets) the tween on the object, from the start, forward, enabled.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = comp.amountPerDelta;
		comp.enabled = true;
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// Sets the alpha of the object's widget.
	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.color.a = from + (to - from) * factor;
		}
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}
}
