/*
 * Configures one reusable level card on the level-select grid. It first re-shows every part, then
 * picks the star sprites from the saved star string. It chooses a random post-it background, or
 * the locked one, from the world's progression value. Bonus levels 19 to 24 are hidden when not
 * unlocked.
 */
using System;

using UnityEngine;


public class ItemLevel : MonoBehaviour
{
	public UISprite spriteStar1;
	public UISprite spriteStar2;
	public UISprite spriteStar3;
	public UISprite background;
	public UILabel label;

	public int idWorld;
	public int idLevel;
	
	public float alpha;
	public float scale;
	
	public bool locked;

	private UIButtonMessage message;

	public void setItemLevel(int idWorld, int idLevel, int progression)
	{
		// Cards are reused across worlds by ItemWorld, so anything an earlier call hid is restored
		// first.
		locked = false;
		collider.enabled = true;
		label.gameObject.SetActiveRecursively(true);
		background.gameObject.SetActiveRecursively(true);
		spriteStar1.gameObject.SetActiveRecursively(true);
		spriteStar2.gameObject.SetActiveRecursively(true);
		spriteStar3.gameObject.SetActiveRecursively(true);
		
		// The UIButtonMessage is fetched once and cached, and its target is pointed at the menus
		// manager on each call.
		if(message == null)
		{
			message = GetComponent<UIButtonMessage>();
		}
		message.target = MenusManager.Instance.gameObject;
		
		// Star string is read by index 0 to 2, '1' meaning earned; e.g. "101" shows heads 1 and 3
		// with an empty ball between.
		string stars = VarsManager.Instance.getStars(VarsManager.GameMode, idWorld, idLevel);
		
		if(stars[0] == '1')
		{
			spriteStar1.spriteName = "PetHead01";
		}
		else
		{
			spriteStar1.spriteName = "pititeBouBouleB";
		}
		if(stars[1] == '1')
		{
			spriteStar2.spriteName = "PetHead02";
		}
		else
		{
			spriteStar2.spriteName = "pititeBouBouleB";
		}
		if(stars[2] == '1')
		{
			spriteStar3.spriteName = "PetHead03";
		}
		else
		{
			spriteStar3.spriteName = "pititeBouBouleB";
		}
		
		// Levels 1 to 3 of world 1 show one centered star: slot 2 mirrors star 1 and slots 1 and 3
		// are hidden.
		if(idLevel <= 3 && idWorld == 1)
		{
			if(stars[0] == '1')
			{
				spriteStar2.spriteName = "PetHead01";
			}
			else
			{
				spriteStar2.spriteName = "pititeBouBouleB";
			}
			spriteStar1.gameObject.SetActiveRecursively(false);
			spriteStar3.gameObject.SetActiveRecursively(false);
		}
		
		
		
		this.idWorld = idWorld;
		this.idLevel = idLevel;
		label.text = ""+idLevel;
		
		// Random.value times 3, truncated, picks one of the three plain post-its.
		background.spriteName = "LevelSelector_02_Post-it"+(1+(int)(UnityEngine.Random.value*3));
		// Progression -1 marks a world not yet reached and 0 a passed one. Otherwise, e.g. with 5,
		// levels 6 to 18 get Post-it0 and lock. Bonus levels never lock here.
		if(progression == -1 || progression < idLevel)
		{
			if(progression != 0 && idLevel <= 18)
			{
				background.spriteName = "LevelSelector_02_Post-it0";
				locked = true;
			}
		}
		scale = 2;
		alpha = 0;
		
		// Bonus level 19+k (k 0 to 4) shows if hidden object k of the world is found or the
		// extralevel item is at step 1; level 24 needs the item alone.
		if(idLevel>18)
		{
			if((idLevel<24 && VarsManager.Instance.getObjetCache(idWorld,idLevel-19) == false && VarsManager.Instance.getObjetShopStep("extralevel"+idWorld) !=1)|| (idLevel==24 && VarsManager.Instance.getObjetShopStep("extralevel"+idWorld) !=1))
			{
				collider.enabled = false;
				label.gameObject.SetActiveRecursively(false);
				background.gameObject.SetActiveRecursively(false);
				spriteStar1.gameObject.SetActiveRecursively(false);
				spriteStar2.gameObject.SetActiveRecursively(false);
				spriteStar3.gameObject.SetActiveRecursively(false);
			}
		}

	}
}
