/*
 * A collectible hidden in the current world. Once set up, it removes itself if it was already
 * collected. It shows its sprite only while near the camera. When the player reaches it, it
 * announces the find, gives a relic bonus and records the pickup.
 */
using UnityEngine;

public class ObjetCache : MonoBehaviour {

	public UISprite sprite;
	public int idObjet;

	public void setObjetCache(int id){
		idObjet = id;
		sprite.spriteName = "objetCache_"+VarsManager.Instance.worldToLoad+"_"+id;
		// An id already recorded for this world destroys the object at once, so a collected object
		// does not appear again.
		if(VarsManager.Instance.getObjetCache(VarsManager.Instance.worldToLoad, id)){
			Destroy(gameObject);
		}
	}

	public void Update(){
		if (GameManager.Instance.Status != GameManager.RUNNING) {
			return;
		}
		Transform camT = GameManager.mainCamera.transform;
		// If the object is farther from the camera than tailleZoneX or tailleZoneY on either axis,
		// the sprite is hidden and the pickup test is skipped.
		if (Mathf.Abs (transform.position.x - camT.position.x) > GameManager.tailleZoneX || Mathf.Abs (transform.position.y - camT.position.y) > GameManager.tailleZoneY) {
			sprite.enabled = false;
			return;
		} else {
			sprite.enabled = true;
		}
		
		int distX = Common.Absi (transform.localPosition.x - GameManager.Instance.Player1.transform.localPosition.x);
		int distY = Common.Absi (transform.localPosition.y - GameManager.Instance.Player1.transform.localPosition.y);
		// Pickup needs both local-position offsets under 20. For example, offsets of 15 and 19
		// collect the object, but 15 and 20 do not.
		if (distX < 20 && distY < 20){
			GameManager.Instance.mBando.GetComponent<Bando>().showBando("Achievement1", TextManager.GetText(
				VarsManager.Instance.worldToLoad==1?"res_shop_extralevel1":"res_shop_extralevel2"), true);
			Sounds.snd_ig_hidden.Play();
			GameManager.GiveBonus (transform.position, Config.bonuses.relic, false);
			// The id is recorded before the object is destroyed, so a later setObjetCache call
			// with this id destroys the new object during setup.
			VarsManager.Instance.setObjetCache(VarsManager.Instance.worldToLoad, idObjet);
			Instantiate (GameManager.Instance.prefabRelicAnim, new Vector3 (transform.position.x, transform.position.y, -4f), Quaternion.identity);
			Destroy(gameObject);
		}
	}
}
