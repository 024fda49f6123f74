// Stand-in for NGUI 2.x UIGrid: lays out its active children in a row, or in rows of maxPerLine.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;

	void Update ()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>
	/// Child n goes to column n % maxPerLine and row n / maxPerLine (one row when maxPerLine is 0),
	/// x growing by cellWidth and y falling by cellHeight; z is kept. Inactive children are skipped.
	/// </summary>
	public void Reposition ()
	{
		Transform t = transform;
		int n = 0;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!NGUITools.GetActive(child.gameObject)) continue;
			int x = (maxPerLine > 0) ? n % maxPerLine : n;
			int y = (maxPerLine > 0) ? n / maxPerLine : 0;
			child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, child.localPosition.z);
			++n;
		}
	}
}
