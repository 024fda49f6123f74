/*
 * A hazard decor whose atlas and sprite depend on the loaded world, and which kills the player on
 * contact while the game runs.
 */
using UnityEngine;

public class Pic : Decor {

	public void setPic(){
		// Worlds 2 and 3 get their own index, and any other world keeps 60. The same index picks
		// both the atlas and the sprite name suffix.
		int i = 60;
		if(VarsManager.Instance.worldToLoad == 2){
			i = 61;
		} else if(VarsManager.Instance.worldToLoad == 3){
			i = 80;
		}
		sprite.atlas = GameManager.getAtlas(i);
		sprite.spriteName = "decor"+i;
	}

	public void Update(){
		if (GameManager.Instance.Status != GameManager.RUNNING) {
			return;
		}
		Vector2 floor = transform.localPosition;
		Vector2 plPos = GameManager.Instance.Player1.transform.localPosition;
		// Contact means both local-position offsets are under 40.
		if (Common.Absi (floor.x - plPos.x) < 40 && Common.Absi(floor.y - plPos.y) < 40) {
			GameManager.Instance.Player1.laMort();
		}
	}
}
