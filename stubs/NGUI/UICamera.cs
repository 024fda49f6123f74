// Stand-in for NGUI 2.x UICamera: only its static selection and message helper (no event processing).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static GameObject mSel;

	/// <summary>
	/// The selected object. Changing it sends OnSelect(false) to the old one and OnSelect(true) to the new one.
	/// </summary>
	static public GameObject selectedObject
	{
		get { return mSel; }
		set
		{
			if (mSel == value) return;
			if (mSel != null) Notify(mSel, "OnSelect", false);
			mSel = value;
			if (mSel != null) Notify(mSel, "OnSelect", true);
		}
	}

	/// <summary>
	/// Sends funcName(obj) to go when go exists and is active; no receiver is required.
	/// </summary>
	static public void Notify (GameObject go, string funcName, object obj)
	{
		if (NGUITools.GetActive(go)) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
