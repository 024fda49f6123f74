using UnityEngine;

/// <summary>
/// A survivor to rescue. It takes the first free slot of GameManager.mDudeA/B/C (the pointer shows
/// the way to it); the fireman touching it rescues it: its slot is cleared, its star counted for the
/// exit, and it leaves the level.
/// </summary>
public class Victim : MonoBehaviour {

	/// <summary>
	/// 0, 1 or 2 for mDudeA, B or C; -1 when the three were taken.
	/// </summary>
	private int slot = -1;

	public void setVictim() {
		GameManager gm = GameManager.Instance;
		if (gm.mDudeA == null) {
			gm.mDudeA = gameObject;
			slot = 0;
		} else if (gm.mDudeB == null) {
			gm.mDudeB = gameObject;
			slot = 1;
		} else if (gm.mDudeC == null) {
			gm.mDudeC = gameObject;
			slot = 2;
		}
	}

	public void Update() {
		GameManager gm = GameManager.Instance;
		if (gm.Status != GameManager.RUNNING)
			return;
		Vector3 p = transform.localPosition;
		Vector3 pc = gm.Player1.transform.localPosition;
		if (Common.Absi(p.x - pc.x) < 40 && Common.Absi(p.y - pc.y) < 40) {
			Sounds.snd_ig_survivor.Play();
			if (slot == 0) {
				gm.mDudeA = null;
			} else if (slot == 1) {
				gm.mDudeB = null;
			} else if (slot == 2) {
				gm.mDudeC = null;
			}
			if (slot >= 0) {
				gm.rescued[slot] = true;
			}
			Destroy(gameObject);
		}
	}
}
