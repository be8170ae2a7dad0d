using UnityEngine;

/// <summary>
/// Tween the object's position.
/// </summary>

[AddComponentMenu("NGUI/Tween/Tween Position Offset")]
public class TweenPositionOffset : UITweener
{
	public Vector3 offset; // Offset from the start position
	private Vector3 from; // Start position
	private Vector3 to; // End position

	Transform mTrans;
	UIRect mRect;

	/// <summary>
	/// Cached version of 'transform'. Slightly faster than going through TweenPositionOffset.transform.
	/// </summary>

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	/// <summary>
	/// Tween's current value.
	/// </summary>

	[System.Obsolete("Use 'value' instead")]
	public Vector3 position { get { return this.value; } set { this.value = value; }}

	/// <summary>
	/// Tween's current value.
	/// </summary>

	public Vector3 value
	{
		get
		{
			return cachedTransform.localPosition;
		}
		set
		{
			// Anchored rects are moved by the difference from the current position, so their
			// anchors move along with them.
			if (mRect == null || !mRect.isAnchored)
			{
				cachedTransform.localPosition = value;
			}
			else
			{
				value -= cachedTransform.localPosition;
				NGUIMath.MoveRect(mRect, value.x, value.y);
			}
		}
	}

	void Start()
	{
        mRect = GetComponent<UIRect>();
        // From and to are captured once at Start, relative to where the object sits then. For
        // example, at (0,0,0) with an offset of (0,50,0) the tween runs to (0,50,0).
        from = this.transform.localPosition;
        to = this.transform.localPosition + offset;
	}

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenPositionOffset Begin (GameObject go, float duration, Vector3 pos)
	{
		TweenPositionOffset comp = UITweener.Begin<TweenPositionOffset>(go, duration);
		comp.from = comp.value;
		// Here pos is an absolute target, not an offset.
		comp.to = pos;

		// A zero or negative duration jumps straight to the end value and disables the tween.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	[ContextMenu("Set 'From' to current value")]
	public override void SetStartToCurrentValue() { from = value; }

	[ContextMenu("Set 'To' to current value")]
	public override void SetEndToCurrentValue() { to = value; }

	[ContextMenu("Assume value of 'From'")]
	void SetCurrentValueToStart() { value = from; }

	[ContextMenu("Assume value of 'To'")]
	void SetCurrentValueToEnd() { value = to; }
}
