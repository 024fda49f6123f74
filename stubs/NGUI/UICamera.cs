// Stand-in for NGUI 2.x UICamera: its static selection and message helper, and its key part (arrows and Tab go to the
// selected object as OnKey, Return clicks it); no touch or mouse processing.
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

	/// <summary>
	/// Keys pressed this frame: Return clicks the selected object (OnPress, then OnClick), an arrow or Tab
	/// sends it OnKey(key).
	/// </summary>
	void Update ()
	{
		if (mSel == null) return;
		if (Input.GetKeyDown(KeyCode.Return)) Host.Click(mSel);
		foreach (KeyCode key in new[] { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.Tab })
			if (Input.GetKeyDown(key)) Notify(mSel, "OnKey", key);
	}
}
