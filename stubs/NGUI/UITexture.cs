// Stand-in for NGUI 2.x UITexture: a widget that shows one texture (keeps it).
using UnityEngine;

public class UITexture : UIWidget
{
	Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}
