/*
 * Empty virtual click hook that subclasses override to receive button clicks.
 */
using UnityEngine;

public class UIButtonClickReceiver : MonoBehaviour {

	public virtual void OnButtonClick(UIButtonClick sender)
    {
    }
}
