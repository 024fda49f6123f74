using UnityEngine;

/// <summary>
/// The fireman: a water reservoir, the last checkpoint (start or hydrant), and death, which sends
/// him back to that checkpoint.
/// </summary>
public class Pompier : MonoBehaviour {

	public int playerIndex;
	public BoxCollider mainCollider;
	/// <summary>
	/// Water in the reservoir, from 0 (empty) to 1 (full).
	/// </summary>
	public float water = 1f;
	private Vector3 lastBorne;

	public void Awake() {
		// Layer 10, the characters' layer, as Boss1 and BubbleBlast take: the spider's sight ray (Ennemi6.CanFall) looks for him there.
		gameObject.layer = 10;
	}

	/// <summary>
	/// Places the fireman at the panel position, which becomes his first checkpoint, full of water.
	/// </summary>
	public void setPompier(Vector3 pos) {
		transform.localPosition = pos;
		lastBorne = pos;
		water = 1f;
	}

	public void refill(float amount = 1) {
		water = Mathf.Min(1f, water + amount);
	}

	public bool IsFullWater() {
		return water >= 1f;
	}

	/// <summary>
	/// Records the hydrant at pos as the checkpoint; true when it differs from the last one.
	/// </summary>
	public bool setLastBorne(Vector3 pos) {
		if (pos == lastBorne) {
			return false;
		}
		lastBorne = pos;
		return true;
	}

	/// <summary>
	/// Death: back to the last checkpoint, stopped and full of water; VarsManager counts it.
	/// </summary>
	public void laMort() {
		Sounds.snd_fireman_dead.Play();
		transform.localPosition = new Vector3(lastBorne.x, lastBorne.y, transform.localPosition.z);
		rigidbody.velocity = Vector3.zero;
		water = 1f;
		VarsManager.Instance.GameOverCount++;
	}
}
