using UnityEngine;

/// <summary>
/// A talk bubble over the fireman, shown for a few seconds.
/// </summary>
public class Talky : MonoBehaviour {

	const float DURATION = 3f;
	private float timeLeft;

	public void setTalky() {
		transform.parent = GameManager.Instance.panelGame.transform;
		transform.localScale = Vector3.one;
		timeLeft = DURATION;
		Sounds.snd_ig_talky.Play();
		follow();
	}

	public void Update() {
		follow();
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
			Destroy(gameObject);
	}

	/// <summary>
	/// Stays 60 units above the fireman, in front of the level.
	/// </summary>
	private void follow() {
		Vector3 pc = GameManager.Instance.Player1.transform.localPosition;
		transform.localPosition = new Vector3(pc.x, pc.y + 60f, -900f);
	}
}
