// Stand-in for NGUI 2.x TweenColor: tweens the colour of the widget on its object (or below it).
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	Color mColor = Color.white;

	// The widget on this object, else the first one below it.
	UIWidget Widget
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			return (w != null) ? w : gameObject.GetComponentInChildren<UIWidget>();
		}
	}

	/// <summary>
	/// The widget's colour (kept here when there is no widget).
	/// </summary>
	public Color color
	{
		get { UIWidget w = Widget; return (w != null) ? w.color : mColor; }
		set { mColor = value; UIWidget w = Widget; if (w != null) w.color = value; }
	}

	override protected void OnUpdate (float factor, bool finished)
	{
		color = new Color(Mathf.Lerp(from.r, to.r, factor), Mathf.Lerp(from.g, to.g, factor),
			Mathf.Lerp(from.b, to.b, factor), Mathf.Lerp(from.a, to.a, factor));
	}

	/// <summary>
	/// Tweens go's colour from its current one to color over duration (at once when duration is 0 or less).
	/// </summary>
	static public TweenColor Begin (GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		if (duration <= 0f)
		{
			comp.color = color;
			comp.enabled = false;
		}
		return comp;
	}
}
