// Stand-in for NGUI 2.x UIAtlas: a material whose texture holds named sprites (spriteList).
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	/// <summary>
	/// One sprite of the atlas: outer is its full rectangle, inner the part without border, both in texture pixels.
	/// </summary>
	[System.Serializable]
	public class Sprite
	{
		public string name;
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
	}

	[SerializeField] Material material;
	public List<Sprite> spriteList = new List<Sprite>();

	public Material spriteMaterial { get { return material; } set { material = value; } }

	public Texture texture { get { return (material != null) ? material.mainTexture : null; } }

	/// <summary>
	/// The sprite with this name, or null when the atlas has none.
	/// </summary>
	public Sprite GetSprite (string name)
	{
		for (int i = 0; i < spriteList.Count; ++i)
		{
			Sprite s = spriteList[i];
			if (s != null && s.name == name) return s;
		}
		return null;
	}
}
