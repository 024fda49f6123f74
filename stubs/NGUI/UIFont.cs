// Stand-in for NGUI 2.x UIFont: a bitmap font; only its replacement link is kept.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	UIFont mReplacement;

	/// <summary>
	/// Another font that labels using this one should draw with instead.
	/// </summary>
	public UIFont replacement { get { return mReplacement; } set { mReplacement = value; } }
}
