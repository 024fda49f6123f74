using UnityEngine;

/// <summary>
/// A decor tile of the level: the sprite "decor"+type, turned, flipped and offset in its cell.
/// </summary>
public class Decor : MonoBehaviour {

	protected UISprite sprite;
	protected int tagID;
	/// <summary>
	/// Where SetData found the object: its cell, before the offsets.
	/// </summary>
	protected Vector3 cell;

	/// <summary>
	/// Uses the UISprite of the object (or a child "Sprite" made here, one cell big), then moves the
	/// object by the offset (y down) and z, and turns it, as BlocSwitch.setup does.
	/// </summary>
	public void SetData(int type, int angle, int hFlip, int vFlip, float ofsX, float ofsY, float z) {
		sprite = GetComponentInChildren<UISprite>();
		if (sprite == null) {
			GameObject spriteObject = new GameObject("Sprite");
			Transform spriteTransform = spriteObject.transform;
			spriteTransform.parent = transform;
			spriteTransform.localPosition = Vector3.zero;
			spriteTransform.localScale = new Vector3(50f, 50f, 1f);
			spriteTransform.localRotation = Quaternion.identity;
			sprite = spriteObject.AddComponent<UISprite>();
		}
		sprite.atlas = GameManager.getAtlas(type);
		sprite.spriteName = "decor" + type;
		Vector3 localPosition = transform.localPosition;
		cell = localPosition;
		transform.localPosition = new Vector3(localPosition.x + ofsX, localPosition.y - ofsY, localPosition.z + z);
		if (angle != 0 || hFlip != 0 || vFlip != 0)
			transform.localRotation = Quaternion.Euler(new Vector3(vFlip, hFlip, -angle));
	}
}
