namespace AnimationOrTween
{
	/// <summary>
	/// Direction we should be playing the tweens in.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Values are signed so Reverse and Forward are opposites with Toggle at zero.
		/// </summary>
		Reverse		= -1,
		Toggle		= 0,
		Forward		= 1,
	}

	/// <summary>
	/// What to do with the target when the tween finishes.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing		= 0,
		EnableThenPlay	= 1,
	}

	/// <summary>
	/// Whether the target will be disabled when the tween finishes.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Mirrors the signs of Direction: -1 pairs with Reverse, 1 with Forward.
		/// </summary>
		DisableAfterReverse		= -1,
		DoNotDisable			= 0,
		DisableAfterForward		= 1,
	}

	/// <summary>
	/// Common tween triggers.
	/// </summary>

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
