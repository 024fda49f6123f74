// Stand-in for NGUI 2.x UIWidget: the base of sprites, labels and textures; keeps colour, alpha and pivot (draws nothing).
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		Center,
		Right,
	}

	Color mColor = Color.white;
	Pivot mPivot = Pivot.Center;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	/// <summary>
	/// Snaps the position and the size (the local scale, as in NGUI 2) to whole pixels.
	/// </summary>
	public virtual void MakePixelPerfect ()
	{
		Transform t = transform;
		Vector3 p = t.localPosition;
		t.localPosition = new Vector3(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), p.z);
		Vector3 s = t.localScale;
		t.localScale = new Vector3(Mathf.RoundToInt(s.x), Mathf.RoundToInt(s.y), 1f);
	}
}
