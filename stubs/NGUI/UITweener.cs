// Stand-in for NGUI 2.x UITweener: runs a factor from 0 to 1 over duration seconds (played once), then disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float mFactor = 0f;

	void Update ()
	{
		mFactor += (duration > 0f) ? Time.deltaTime / duration : 1f;
		if (mFactor >= 1f)
		{
			mFactor = 1f;
			OnUpdate(1f, true);
			enabled = false;
		}
		else OnUpdate(mFactor, false);
	}

	/// <summary>
	/// Back to the start: factor 0, applied at once. Does not enable the tween.
	/// </summary>
	public void Reset ()
	{
		mFactor = 0f;
		OnUpdate(0f, false);
	}

	/// <summary>
	/// Applies the tween at factor (0 = from, 1 = to).
	/// </summary>
	abstract protected void OnUpdate (float factor, bool finished);

	/// <summary>
	/// The T on go (added when missing), restarted from 0 over duration and enabled.
	/// </summary>
	internal static T Begin<T> (GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.enabled = true;
		return comp;
	}
}
