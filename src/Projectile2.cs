using UnityEngine;

/// <summary>
/// An enemy shot: a small flame that flies by vel (panel units per second, pulled down by gravity
/// like the drops, so shots at 45 or 135 degrees lob), kills the fireman it touches, and goes once
/// out of the zone around the camera.
/// </summary>
public class Projectile2 : MonoBehaviour {

	public Vector3 vel;

	public void Awake() {
		Sprite sprite = MonoBehaviourExtension.New<Sprite>(this, "anim", transform, new Vector3(0f, 0f, -710f));
		sprite.Atlas = GameManager.Instance.AtlasFire;
		sprite.SpriteName = "Flamme01";
		sprite.ForcedWidth = 24f;
		sprite.ForcedHeight = 24f;
	}

	public void Update() {
		if (GameManager.Instance.Status != GameManager.RUNNING)
			return;
		float t = Time.deltaTime;
		vel.y += Physics.gravity.y * GameManager.uiScaleY * t;
		Vector3 p = transform.localPosition;
		p.x += vel.x * t;
		p.y += vel.y * t;
		transform.localPosition = p;

		Vector3 cam = GameManager.mainCamera.transform.position;
		if (Mathf.Abs(transform.position.x - cam.x) > GameManager.tailleZoneX || Mathf.Abs(transform.position.y - cam.y) > GameManager.tailleZoneY) {
			Destroy(gameObject);
			return;
		}
		Pompier player = GameManager.Instance.Player1;
		Vector3 pc = player.transform.localPosition;
		if (Common.Absi(p.x - pc.x) < 40 && Common.Absi(p.y - pc.y) < 40) {
			player.laMort();
			Destroy(gameObject);
		}
	}
}
