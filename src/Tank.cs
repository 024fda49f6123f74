/*
 * A pickup that refills the player's water. Start builds its Spine animation with the shared tank
 * data and places it under the game panel. Each frame, Update hides it when it is outside the zone
 * around the camera. Otherwise, if the player is within 40 units on both axes and not full of
 * water, it marks itself Deleted, plays a sound, throws four drops and refills the player by 0.5.
 * A tank that is not static also counts down five seconds of life, blinking for the last 1.5
 * seconds before it deletes itself.
 */
using UnityEngine;

public class Tank : BaseSpawnable
{
	public GameObject mAnim;
	public bool				isStatic;
	SkeletonAnimation 				spine ;
	float				timeLife;
	float				timeBlink;

	public void setTank(Vector3 pPos, int pValue)
	{
		spine = mAnim.GetComponent<SkeletonAnimation>();
		spine.skeletonDataAsset = SpineData.Instance.dataTank;
		
		spine.Initialize();
		spine.state.SetAnimation("animation", true);
		
		transform.parent = GameManager.Instance.panelGame.transform;
		transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		transform.position = pPos;
		timeLife = 5.0f;
	}
	
	public void Start()
	{
		setTank(transform.position, 1);
	}
	
	public void Update()
	{
		if (Deleted) return;
		
		Vector3 p = transform.position;
		Vector3 cam = GameManager.mainCamera.transform.position;
		// Ne rien faire si hors zone
		if (Mathf.Abs(p.x - cam.x) > GameManager.tailleZoneX 
		    || Mathf.Abs(p.y - cam.y) > GameManager.tailleZoneY)
		{
			mAnim.renderer.enabled = false;
		}
		else
		{

			mAnim.renderer.enabled = true;
			Pompier player = GameManager.Instance.Player1;
			
			// Collision and eat
			Vector3 pc = player.transform.localPosition;	// Center (feet point)
			p = transform.localPosition;									// Top     (mid point)
			int dx = Common.Absi(p.x - pc.x);												// Distance X
			int dy = Common.Absi(p.y - pc.y);												// Distance Y
			if ((dx < 40) && (dy < 40) && !player.IsFullWater())	
			{
				Deleted = true;
				Sounds.snd_ig_checkpoint.Play();
				for (var i = 0; i < 4; i++) 
				{
					// The four drops fan out at 45, 67, 89 and 111 degrees, each with a random
					// speed scale between 0.7 and 1.0.
					int angle = 45 + 22 * i;
					float scale = Random.value * 0.3f + 0.7f;
					GameManager.newGoutte(p.x, p.y, Mathf.Cos (Mathf.Deg2Rad * angle) * 1f * scale, Mathf.Sin (Mathf.Deg2Rad * angle) * 2.5f * scale, 1f);
				}
				player.refill(0.5f);
			}
			
			float t = Time.deltaTime;
			// timeBlink rises by 15 per second from -1 toward 1 and then wraps back to -1, and its
			// sign later decides visibility, so one blink cycle lasts about 0.13 seconds.
			timeBlink += 15*t;
			if (timeBlink > 1)
				timeBlink = -1;
				
			if (!isStatic)
			{
				// Update life
				timeLife -= t;
				if (timeLife <= 1.5f)
				{
					if (timeBlink >= 0)
						mAnim.renderer.enabled = true;
					else
						mAnim.renderer.enabled = false;
				}
				
				if (timeLife <= 0)
					Deleted = true;
			}
		}

	}
}
