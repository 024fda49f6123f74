using UnityEngine;

/// <summary>
/// The "rate this game" popup of the menu: the player picks one of the stars; a good mark opens
/// the game's store page. Back closes it.
/// </summary>
public class Ask4RateScreen : MonoBehaviour {

	private static Ask4RateScreen instance = null;
	public static Ask4RateScreen Instance {
		get { return instance; }
	}

	/// <summary>
	/// The popup itself, shown while active.
	/// </summary>
	public GameObject panel;
	/// <summary>
	/// The stars in order: the first is a mark of 1.
	/// </summary>
	public StarButton[] stars;
	/// <summary>
	/// Marks from this one up open the store page.
	/// </summary>
	public int goodRating = 4;

	public void Awake() {
		instance = this;
	}

	/// <summary>
	/// The back key: closes the popup when it is showing and says whether it did.
	/// </summary>
	public static bool next() {
		if(instance == null || !instance.panel.activeSelf){
			return false;
		}
		instance.panel.SetActive(false);
		return true;
	}

	public void OnStarClick(StarButton star) {
		if(System.Array.IndexOf(stars, star)+1 >= goodRating){
			Application.OpenURL("market://details?id="+AndroidPlugin.Core.getPackageName());
		}
		panel.SetActive(false);
	}
}
