using UnityEngine;

/// <summary>
/// Simple button that swaps sprites and plays an optional sound when something is highlighted or pressed.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.grey;

	protected override void OnEnable ()
	{
		// A disabled button skips the normal enable and shows the disabled colour at once.
		if (isEnabled) base.OnEnable();
		else UpdateColor(false, true);
	}

	/// <summary>
	/// Notification sent by the UIButtonHover component when the button is hovered over.
	/// </summary>

	public override void OnHover (bool isOver)	{ if (isEnabled) base.OnHover(isOver); }

	/// <summary>
	/// Notification sent by the UIButtonPress component when the button is pressed (or released).
	/// </summary>

	public override void OnPress (bool isPressed) { if (isEnabled) base.OnPress(isPressed); }

	/// <summary>
	/// Whether the button is currently interactable.
	/// </summary>

	public bool isEnabled
	{
		get
		{
			Collider col = collider;
			// A missing collider counts as disabled.
			return col && col.enabled;
		}
		set
		{
			Collider col = collider;
			// Without a collider the setter does nothing and the colour is left unchanged.
			if (!col) return;

			// The colour is updated only when the state actually changes.
			if (col.enabled != value)
			{
				col.enabled = value;
				UpdateColor(value, false);
			}
		}
	}

	/// <summary>
	/// Update the button's visuals to match the specified enabled value.
	/// </summary>

	public void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		// Without a tween target there is nothing to recolour.
		if (tweenTarget)
		{
			// Init runs at most once, before defaultColor is read.
			if (!mStarted) { mStarted = true; Init(); }
			Color c = shouldBeEnabled ? defaultColor : disabledColor;
			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);
			if (immediate) { tc.color = c; tc.enabled = false; }
		}
	}
}
