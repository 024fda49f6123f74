/*
 * Shows one entry of the intro list (label plus icon) and handles clicks by type: PlayNow asks the
 * intro screen to activate the next scene, and ListItem opens its stored link and reports the
 * click.
 */
using UnityEngine;

public class IntroScreenButton : MonoBehaviour {

	public string urlClick = string.Empty;
	public string pname = string.Empty;
	
	public UILabel label;
	public UITexture texture;
	
	public MagmaIntroScreen.preHome.preHomeItem itemFromApi;
	
	private Texture2D imageCache;
	
	public IntroScreenButtonType introScreenButtonType = IntroScreenButtonType.None;
	public enum IntroScreenButtonType{
		None,
		PlayNow,
		ListItem
	}
	
	void OnClick () {
		Debug.Log("click ! ");

		switch (introScreenButtonType) {
		case IntroScreenButtonType.PlayNow:
			MagmaIntroScreen.Instance.loadNextScene();	
			break;
		case IntroScreenButtonType.ListItem:

			// Buttons without a link, such as freshly cleared ones, ignore clicks.
			if (urlClick != string.Empty) {
				Application.OpenURL(urlClick);
				MagmaIntroScreen.Instance.preHomeClick(itemFromApi);
			}
			break;
		}
		
	}
	
	public void cleanImageAndLabelInList(){
		label.text = string.Empty;
		urlClick = string.Empty;
		texture.mainTexture = null;
		if (imageCache != null) Destroy(imageCache);
	}
	
	
	
	public void setImageAndLabelInList(byte[] b, string text, string urlMarket){	
	
		label.text = text;

		if (b != null) {
			
			if (imageCache != null) Destroy(imageCache);
			// The 75 by 75 size is only initial, since LoadImage replaces it with the decoded
			// image's size; the previous texture is destroyed first so it does not pile up.
			imageCache = new Texture2D (75, 75, TextureFormat.ARGB32, false);
			
			imageCache.LoadImage (b);
			texture.mainTexture = imageCache;
		}

		urlClick = urlMarket;
	
	}
		
}
