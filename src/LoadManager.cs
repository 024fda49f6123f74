/*
 * Starts an async load of ScenePlay3 or SceneMenus on Start, while Update spins casque at 180
 * degrees per second.
 */
using UnityEngine;

public class LoadManager : MonoBehaviour
{
	
	public Transform casque;
	float a;
	
	public void Start ()
	{
		if (VarsManager.Instance.loadGame) {
			Application.LoadLevelAsync ("ScenePlay3");
		} else {
			if (VarsManager.Instance.loadMenu) {
				Application.LoadLevelAsync ("SceneMenus");
		
			}
		
		}
	}
	

	public void Update ()
	{
		a -= 180*Time.deltaTime;
		if(a<-360){a +=360;}
		casque.localEulerAngles = new Vector3(0,0,a);
	}
}
