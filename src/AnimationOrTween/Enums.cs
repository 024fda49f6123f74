namespace AnimationOrTween
{
	/// <summary>
	/// Trigger condition -- when should the animation play?
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// The True and False variants fire for only one state of the event.
		/// </summary>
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

	/// <summary>
	/// The direction to play the animation in.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are -1 and 1, so they can be used as direction signs; Toggle is 0.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Condition that must be met in order for the animation to be disabled after it finishes playing.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The sign matches Direction, so a play direction can be compared directly with the
		/// condition.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// Determines if the affected objects should be enabled by the tween, and when.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// EnableThenPlay activates the targets before the tween starts.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
