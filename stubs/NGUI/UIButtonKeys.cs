// Stand-in for NGUI 2.x UIButtonKeys: key navigation links between buttons; the game's UIButtonKeysExt does the work.
using UnityEngine;

public class UIButtonKeys : MonoBehaviour
{
	public bool startsSelected = false;
	public UIButtonKeys selectOnClick;
	public UIButtonKeys selectOnUp;
	public UIButtonKeys selectOnDown;
	public UIButtonKeys selectOnLeft;
	public UIButtonKeys selectOnRight;
}
