using UnityEngine;

/// <summary>
/// A message banner: an icon and a line of text, shown for a few seconds, then hidden again (hidden
/// from its first frame until the first message).
/// </summary>
public class Bando : MonoBehaviour {

	public UISprite icon;
	public UILabel label;
	public float duration = 3f;

	private float timeLeft;

	/// <summary>
	/// Every caller passes invert true; the banner has a single look, so it changes nothing.
	/// </summary>
	public void showBando(string icon, string text, bool invert) {
		this.icon.spriteName = icon;
		label.text = text;
		timeLeft = duration;
		gameObject.SetActive(true);
	}

	public void Update() {
		timeLeft -= Time.deltaTime;
		if(timeLeft <= 0){
			gameObject.SetActive(false);
		}
	}
}
