// Stand-in for NGUI 2.x TweenPosition: tweens the local position from `from` to `to`.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	override protected void OnUpdate (float factor, bool finished)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}
