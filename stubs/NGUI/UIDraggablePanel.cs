// Stand-in for NGUI 2.x UIDraggablePanel: a scrolled panel, moved by code (no dragging, no momentum).
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	bool mHasStart;
	Vector3 mStartPos;

	void Start () { RememberStart(); }

	// The start is where the panel stood at Start, or at the first move or reset before that.
	void RememberStart ()
	{
		if (mHasStart) return;
		mHasStart = true;
		mStartPos = transform.localPosition;
	}

	/// <summary>
	/// Moves the panel by relative, in its parent's space.
	/// </summary>
	public void MoveRelative (Vector3 relative)
	{
		RememberStart();
		transform.localPosition += relative;
	}

	/// <summary>
	/// Puts the panel back where it started.
	/// </summary>
	public void ResetPosition ()
	{
		RememberStart();
		transform.localPosition = mStartPos;
	}
}
