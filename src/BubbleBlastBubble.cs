/*
 * A bubble that drifts at a constant velocity, spins at 30° per second and fades out linearly over
 * 3 seconds before destroying itself.
 */
using UnityEngine;

public class BubbleBlastBubble : Sprite {

	public float velX;
	public float velY;
	public float life;
	public float angle;
    
	public override void Awake() {
		base.Awake();
		Atlas = GameManager.Instance.AtlasFire;
		SpriteName = "bubbleblast";
		ForcedHeight = 25f;
		ForcedWidth = 25f;
		life = 3f;
	}
    
	public override void Update() {
		life -= Time.deltaTime;
		if (life > 0.0) {
			// Alpha goes from 1 to 0 as life goes from 3 to 0.
			Alpha = life / 3f;
			angle += 30f * Time.deltaTime;
			transform.localRotation = Quaternion.Euler(0f, 0f, angle);
			transform.localPosition = new Vector3(transform.localPosition.x + velX * Time.deltaTime, transform.localPosition.y + velY * Time.deltaTime, transform.localPosition.z);
		} else
			Destroy(gameObject);
		if (_update)
			Apply();
	}
}
