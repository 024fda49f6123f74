// Stand-in for NGUI 2.x UIStretch: keeps the size relative to the screen; does not resize the object.
using UnityEngine;

public class UIStretch : MonoBehaviour
{
	public Vector2 relativeSize = Vector2.one;
}
