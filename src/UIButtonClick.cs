using UnityEngine;

/// <summary>
/// Tells the nearest UIButtonClickReceiver, on this object or above it, that this button was
/// clicked.
/// </summary>
public class UIButtonClick : MonoBehaviour {

	public void OnClick() {
		for(Transform t = transform; t != null; t = t.parent){
			UIButtonClickReceiver receiver = t.GetComponent<UIButtonClickReceiver>();
			if(receiver != null){
				receiver.OnButtonClick(this);
				return;
			}
		}
	}
}
