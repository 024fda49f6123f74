// Stand-in for NGUI 2.x NGUIMath: widget bounds, approximated from the widgets' transforms.
using UnityEngine;

static public class NGUIMath
{
	/// <summary>
	/// Bounds, in trans's local space, of the widgets below trans on active objects. Each widget is a box
	/// centred on its position with its local scale as its size (NGUI 2 widgets are sized by scale);
	/// rotation is ignored. Empty bounds at zero when there is no widget.
	/// </summary>
	static public Bounds CalculateRelativeWidgetBounds (Transform trans)
	{
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		AddChildren(trans, Vector3.zero, Vector3.one, ref any, ref min, ref max);
		if (!any) return new Bounds(Vector3.zero, Vector3.zero);
		return new Bounds(new Vector3((min.x + max.x) * 0.5f, (min.y + max.y) * 0.5f, (min.z + max.z) * 0.5f),
			new Vector3(max.x - min.x, max.y - min.y, max.z - min.z));
	}

	// pos and scale take trans's children into trans's space.
	static void AddChildren (Transform t, Vector3 pos, Vector3 scale, ref bool any, ref Vector3 min, ref Vector3 max)
	{
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform c = t.GetChild(i);
			if (!c.gameObject.activeSelf) continue;
			Vector3 lp = c.localPosition, ls = c.localScale;
			Vector3 p = new Vector3(pos.x + scale.x * lp.x, pos.y + scale.y * lp.y, pos.z + scale.z * lp.z);
			Vector3 s = new Vector3(scale.x * ls.x, scale.y * ls.y, scale.z * ls.z);
			if (c.GetComponent<UIWidget>() != null)
			{
				Vector3 h = new Vector3(Mathf.Abs(s.x) * 0.5f, Mathf.Abs(s.y) * 0.5f, Mathf.Abs(s.z) * 0.5f);
				Vector3 lo = new Vector3(p.x - h.x, p.y - h.y, p.z - h.z);
				Vector3 hi = new Vector3(p.x + h.x, p.y + h.y, p.z + h.z);
				if (!any) { min = lo; max = hi; any = true; }
				else
				{
					min = new Vector3(Mathf.Min(min.x, lo.x), Mathf.Min(min.y, lo.y), Mathf.Min(min.z, lo.z));
					max = new Vector3(Mathf.Max(max.x, hi.x), Mathf.Max(max.y, hi.y), Mathf.Max(max.z, hi.z));
				}
			}
			AddChildren(c, p, s, ref any, ref min, ref max);
		}
	}
}
