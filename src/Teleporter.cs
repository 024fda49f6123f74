using UnityEngine;

/// <summary>
/// Sends the fireman who steps on it to its target cell. It fires only when he steps on, and no
/// teleporter fires in the half second after a jump, so the arrival pad does not send him back.
/// </summary>
public class Teleporter : MonoBehaviour {

	static float lockedUntil;

	public UISprite sprite;
	private Vector3 target;
	private bool touching;

	/// <summary>
	/// The target is the cell's panel position.
	/// </summary>
	public void setTeleporter(int col, int row) {
		target = new Vector3(LevelLoader.scaleX(col), LevelLoader.scaleY(row), 0);
	}

	public void setSprite() {
		sprite.spriteName = "teleporter";
	}

	public void Update() {
		if (GameManager.Instance.Status != GameManager.RUNNING)
			return;
		Transform player = GameManager.Instance.Player1.transform;
		Vector3 p = transform.localPosition;
		Vector3 pc = player.localPosition;
		bool touch = Common.Absi(p.x - pc.x) < 40 && Common.Absi(p.y - pc.y) < 40;
		if (touch && !touching && Time.time >= lockedUntil) {
			Sounds.snd_ig_teleport.Play();
			player.localPosition = new Vector3(target.x, target.y, pc.z);
			lockedUntil = Time.time + 0.5f;
			touch = false;
		}
		touching = touch;
	}
}
