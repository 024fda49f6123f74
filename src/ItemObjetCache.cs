/*
 * Sets a hidden-object sprite from its world and object ids, also in edit mode, whenever either id
 * changes. During play, objects not yet found are tinted black.
 */
using UnityEngine;


[ExecuteInEditMode]
public class ItemObjetCache : MonoBehaviour
{
	public int idWorld;
	public int idObjet;


	private UISprite sprite;
	
	private int lidWorld = -1;
	private int lidObjet = -1;
	public void Update()
	{
		if(idObjet != lidObjet || idWorld != lidWorld)
		{
			lidObjet = idObjet;
			lidWorld = idWorld;
			
			sprite = GetComponent<UISprite>();
				
			sprite.spriteName = "objetCache_"+idWorld+"_"+idObjet;
			if(Application.isPlaying)
			{
				if(! VarsManager.Instance.getObjetCache(idWorld,idObjet))
				{
					sprite.color = new Color(0,0,0,1);
				}
			}
		}
	}
}
