/*
 * An arrow that points from the player toward the closest of three dudes. On every fourth running
 * frame it picks the nearest non-null dude by squared distance. It clamps that dude's screen
 * position to the inner 90% of the view, moves there and turns toward the dude. It is then hidden
 * when the dude is near, fades in otherwise, and fades out when there is no dude.
 */
using UnityEngine;

public class PointeurDude : MonoBehaviour {

	public Camera cam;
	public GameObject cible;
	public UISprite sprite;
	public float alpha;
	private int frameCount;
	private float minDist;
	private bool near;

	public void Update(){
		if (GameManager.Instance.Status != GameManager.RUNNING) {
			return;
		}
		// The fade step uses only the current frame's deltaTime, so it advances only one frame in
		// four.
		frameCount = (frameCount + 1) % 4;
		if (frameCount != 0) {
			return;
		}
		// These are reset before the IsNear calls because each call compares against the best
		// result so far.
		cible = null;
		near = false;
		minDist = float.MaxValue;
		Transform playerT = GameManager.instance.Player1.transform;
		IsNear (playerT, GameManager.Instance.mDudeA, 0);
		IsNear (playerT, GameManager.Instance.mDudeB, 1);
		IsNear (playerT, GameManager.Instance.mDudeC, 2);
		if (cible != null) {
			Vector3 screenP = GameManager.mainCamera.WorldToScreenPoint(cible.transform.position);
			float x = screenP.x;
			float y = screenP.y;
			// With a 1000-pixel-wide view, x stays within 50..950.
			if (x < cam.pixelWidth * 0.05f) x = cam.pixelWidth * 0.05f;
			if (x > cam.pixelWidth * 0.95f) x = cam.pixelWidth * 0.95f;
			if (y < cam.pixelHeight * 0.05f) y = cam.pixelHeight * 0.05f;
			if (y > cam.pixelHeight * 0.95f) y = cam.pixelHeight * 0.95f;
			screenP = new Vector3(x, y, 0f);
			transform.position = cam.ScreenToWorldPoint(screenP);
			sprite.transform.rotation = Quaternion.Euler (0, 0, Mathf.Rad2Deg * Mathf.Atan2(
				cible.transform.position.y - GameManager.Instance.Player1.transform.position.y, 
				cible.transform.position.x - GameManager.Instance.Player1.transform.position.x));
			if(near) {
				alpha = 0f;
			} else {
				alpha += 2f * Time.deltaTime;
				if(alpha > 1f) alpha = 1f;
			}
		} else {
			alpha -= 2f * Time.deltaTime;
			if(alpha < 0f) alpha = 0f;
		}
		sprite.alpha = alpha;
	}

	/// <summary>
	/// Updates cible, minDist, near and the arrow sprite only when c is closer than the best so
	/// far. On equal distances the earlier call wins.
	/// </summary>
	private void IsNear(Transform p, GameObject c, int i) {
		if (c == null) return;
		Transform t = c.transform;
		float dx = p.localPosition.x - t.localPosition.x;
		float dy = p.localPosition.y - t.localPosition.y;
		float dist = dx * dx + dy * dy;
		if (dist < minDist) {
			minDist = dist;
			cible = t.gameObject;
			// The near test uses a box of 600 by 350 around the player, not the squared distance.
			near = Common.Absi(dy) < 350 && Common.Absi(dx) < 600;
			if(i == 0) sprite.spriteName = "Arrow_pet1";
			if(i == 1) sprite.spriteName = "Arrow_pet2";
			if(i == 2) sprite.spriteName = "Arrow_pet3";
		}
	}

}
