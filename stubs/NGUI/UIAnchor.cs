// Stand-in for NGUI 2.x UIAnchor: keeps the screen side and relative offset it anchors to; does not move the object.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		Left,
		Right,
		Center,
	}

	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;
}
