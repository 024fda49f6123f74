// Stand-in for NGUI 2.x UISprite: a widget showing one sprite of an atlas (keeps atlas, sprite name and fill).
using UnityEngine;

public class UISprite : UIWidget
{
	UIAtlas mAtlas;
	string mSpriteName;
	float mFillAmount = 1f;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = value; } }

	/// <summary>
	/// Sizes the sprite to its outer rectangle in the atlas, then snaps to whole pixels.
	/// </summary>
	public override void MakePixelPerfect ()
	{
		UIAtlas.Sprite sp = (mAtlas != null) ? mAtlas.GetSprite(mSpriteName) : null;
		if (sp != null) transform.localScale = new Vector3(sp.outer.width, sp.outer.height, 1f);
		base.MakePixelPerfect();
	}
}
