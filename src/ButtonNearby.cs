/*
 * Unity component that hides its own GameObject whenever the component becomes enabled.
 */
using UnityEngine;
public class ButtonNearby : MonoBehaviour
{
	public ButtonNearby ()
	{
	}
	public void OnClick ()
	{
		
	}
	public void OnEnable(){
		// Each activation is undone here, so the object never stays visible.
		this.gameObject.SetActive(false);
	}
	public void OnDisable(){
	}
}
