// Stand-in for NGUI 2.x UIRoot: the top of a UI, laid out for a fixed height of manualHeight virtual pixels.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	/// <summary>
	/// Virtual pixels per screen pixel: manualHeight / Screen.height.
	/// </summary>
	public float pixelSizeAdjustment { get { return (float)manualHeight / Screen.height; } }

	/// <summary>
	/// The adjustment of the UIRoot on go or above it, or 1 when there is none.
	/// </summary>
	static public float GetPixelSizeAdjustment (GameObject go)
	{
		for (Transform t = (go != null) ? go.transform : null; t != null; t = t.parent)
		{
			UIRoot root = t.GetComponent<UIRoot>();
			if (root != null) return root.pixelSizeAdjustment;
		}
		return 1f;
	}
}
