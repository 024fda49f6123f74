// Stand-in for NGUI 2.x UIButtonColor: tints tweenTarget's widget on hover and press with TweenColor (base of src UIButton).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
	public Color pressed = Color.grey;
	public float duration = 0.2f;

	protected bool mStarted = false;
	Color mColor = Color.white;
	bool mHovered;

	/// <summary>
	/// The target's colour when the button first started.
	/// </summary>
	public Color defaultColor
	{
		get
		{
			if (!mStarted) { mStarted = true; Init(); }
			return mColor;
		}
	}

	void Start ()
	{
		if (!mStarted) { mStarted = true; Init(); }
	}

	/// <summary>
	/// A button enabled again while it showed hover goes back to its normal colour.
	/// </summary>
	protected virtual void OnEnable ()
	{
		if (mStarted && mHovered) OnHover(false);
	}

	/// <summary>
	/// Targets this object when no target is set and remembers the target widget's colour.
	/// </summary>
	protected void Init ()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget w = tweenTarget.GetComponent<UIWidget>();
		mColor = (w != null) ? w.color : Color.white;
	}

	public virtual void OnHover (bool isOver)
	{
		if (!enabled) return;
		if (!mStarted) { mStarted = true; Init(); }
		TweenColor.Begin(tweenTarget, duration, isOver ? hover : mColor);
		mHovered = isOver;
	}

	public virtual void OnPress (bool isPressed)
	{
		if (!enabled) return;
		if (!mStarted) { mStarted = true; Init(); }
		TweenColor.Begin(tweenTarget, duration, isPressed ? pressed : (mHovered ? hover : mColor));
	}
}
