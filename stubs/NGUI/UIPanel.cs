// Stand-in for NGUI 2.x UIPanel: keeps its clipping rectangle (centre x, y, width, height); draws nothing.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	Vector4 mClipRange;

	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
}
