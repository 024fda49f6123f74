/*
 * A crawling enemy run by a six-state machine held in action: falling, climbing a string, crawling
 * on the ground (idle or following) and crawling under a ceiling (idle or following). setEnnemi
 * starts it falling. Landing picks ground following or idling, and idling for too long makes it
 * climb to the surface found by an upward ray on layer 9. Touching that surface from below during
 * a climb switches it to ceiling idling. From the ceiling it follows a player below and drops
 * toward them once a line-of-sight ray reaches them. Raycasts are throttled per purpose through
 * canRay.
 */
using UnityEngine;

public class Ennemi6 : BaseEntity {
	const int ACTION_CLIMBING		= 0;
	const int ACTION_FALLING		= 1;
	const int ACTION_IDLE_DOWN		= 2;
	const int ACTION_IDLE_UP		= 3;
	const int ACTION_FOLLOWING_DOWN	= 4;
	const int ACTION_FOLLOWING_UP	= 5;

	const float SPEED_CRAWLING		= 0.5f;
	const float SPEED_CLIMBING		= 0.5f;
	/// <summary>
	/// Each throttled ray purpose casts only once every 6 calls.
	/// </summary>
	const int RAY_THRESHOLD			= 6;

	public GameObject mAnim;
	public FootCollider footCollider;
	public UISprite spriteString;

	/// <summary>
	/// One counter per ray purpose: 0 for climbing, 1 for line of sight, 2 for the ceiling anchor.
	/// </summary>
	private int[] rayTick;
	private int action;
	private float speed_crawling;
	private float speed_climbing;
	/// <summary>
	/// Seconds of idle ground crawling left before a climb is attempted.
	/// </summary>
	private float crawlingTime;
	/// <summary>
	/// Minimum chase time. While it is above 0, the enemy keeps following even when the player is
	/// far, and landing always leads to a chase.
	/// </summary>
	private float followMinTime;
	/// <summary>
	/// Local y of the string's upper end. The string sprite's y scale is set to stringTop minus
	/// stringBottom.
	/// </summary>
	private float stringTop;
	private float stringBottom;
	private float life;
	private float flip;
	private SkeletonAnimation skeleton;

	private float startX;
	/// <summary>
	/// Idle ground crawling turns around beyond 100 units either side of startX.
	/// </summary>
	private float maxDistX;

	private RaycastHit hit;
	private Ray ray;

	public void setEnnemi(Vector3 pos)
	{
		ray			= new Ray (Vector3.zero, Vector3.zero);
		hit			= new RaycastHit ();
		rayTick		= new int[3];

		spriteString.transform.localScale = new Vector3 (spriteString.transform.localScale.x, 1, 1);
		transform.parent = GameManager.Instance.panelGame.transform;
		transform.localScale = Vector3.one;
		transform.localPosition = pos;
		startX = pos.x;
		maxDistX	 = 100;
		flip = 1;
		life = 1;
		followMinTime = Random.Range (0.5f, 3f);
		action = ACTION_FALLING;
		rigidbody.useGravity = true;
		skeleton = mAnim.GetComponent<SkeletonAnimation>();
		skeleton.skeletonDataAsset = SpineData.Instance.dataEnnemi6;
		skeleton.Initialize();
		skeleton.state.SetAnimation("fall", true);	
	}

	/// <summary>
	/// Activation forces an immediate upward ray, bypassing the throttling. If nothing is hit, the
	/// enemy stays in its current state.
	/// </summary>
	public override void OnActivate ()
	{
		Climb (true);
	}

	void Update()
	{
		if(GameManager.Instance.Status!=GameManager.RUNNING) {
			// Pausing zeroes all velocity, vertical included.
			rigidbody.velocity = Vector3.zero;
			return;
		}

		Transform cam =  GameManager.mainCamera.transform;
		// Off camera only the skeleton and string are hidden; the state machine keeps running.
		if(Mathf.Abs(transform.position.x - cam.position.x)>GameManager.tailleZoneX || Mathf.Abs(transform.position.y - cam.position.y)>GameManager.tailleZoneY){
			mAnim.renderer.enabled = false;
			spriteString.enabled = false;
		} else {
			mAnim.renderer.enabled = true;
			spriteString.enabled = true;
		}
		Pompier	fireMan = GameManager.Instance.Player1;

		if(Common.Absi(transform.localPosition.x-fireMan.transform.localPosition.x)<45){
			if(Common.Absi(transform.localPosition.y-fireMan.transform.localPosition.y)<45){
				fireMan.laMort();
				return;
			}
		}

		float dx	= fireMan.transform.localPosition.x - transform.localPosition.x;
		float dy	= fireMan.transform.localPosition.y - transform.localPosition.y;
		float rx	= Mathf.Abs (dx);
		float ry	= Mathf.Abs (dy);
		if (footCollider.isTouch) {
			if(action == ACTION_FALLING) {
				// On landing it chases if the player is within 200 horizontally or the chase time
				// drawn by Fall hasn't run out. Otherwise it idles.
				if (rx < 200 || followMinTime > 0) {
					Follow_Down();
				} else {
					Idle_Down();
				}
			}
		} else if (rigidbody.useGravity) {
			action = ACTION_FALLING;
		}

		if(action == ACTION_CLIMBING)
		{
			if(!CheckAndFall (dx, dy, rx, ry, fireMan)) {
				rigidbody.velocity = new Vector3 (0, SPEED_CLIMBING, 0);
				stringBottom = transform.localPosition.y;
				// The string shortens as the enemy rises, its length being stringTop minus the
				// current y.
				spriteString.transform.localScale = new Vector3 (spriteString.transform.localScale.x, -(stringBottom - stringTop), 1);
			}
		}
		else if(action == ACTION_FOLLOWING_DOWN)
		{
			// Keeps chasing for at least followMinTime; after that it gives up and idles once the
			// player is out of reach.
			if((rx > 200 || ry > 100) && followMinTime <= 0) {
				Idle_Down ();
			} else {
				followMinTime -= Time.deltaTime;
				// flip changes only when the player is more than 25 units away horizontally, so
				// the enemy doesn't twitch when it is right under or over them.
				if(rx > SPEED_CRAWLING* 50) {
					flip = Mathf.Sign(dx);
				}
				rigidbody.velocity = new Vector3(SPEED_CRAWLING*flip, rigidbody.velocity.y, 0);
			}
		}
		else if(action == ACTION_FOLLOWING_UP)
		{
			if(!CheckAndFall (dx, dy, rx, ry, fireMan)) {
				if ((rx > 250 || ry > 350) && followMinTime <= 0) {
					Idle_Up();
				} else {
					// Losing the ceiling makes it drop, though HasAnchor actually tests only on
					// every sixth call.
					if(!HasAnchor()) {
						Fall ();
					} else {
						followMinTime -= Time.deltaTime;
						if(rx > SPEED_CRAWLING* 50) {
							flip = Mathf.Sign(dx);
						}
						rigidbody.velocity = new Vector3(SPEED_CRAWLING*flip, rigidbody.velocity.y, 0);
					}
				}
			}
		}
		else if(action == ACTION_IDLE_DOWN)
		{
			if(rx < 200 && ry < 100) {
				Follow_Down();
			} else {
				// When crawlingTime runs out, a climb is tried every frame, but the ray is only
				// cast every sixth try until a surface is found.
				if(crawlingTime <= 0) {
					Climb (false);
				} else {
					crawlingTime-=Time.deltaTime;
					if(transform.localPosition.x - startX > maxDistX) {
						flip = -1;
					} else if(transform.localPosition.x - startX < -maxDistX) {
						flip = 1;
					}
					rigidbody.velocity = new Vector3(SPEED_CRAWLING*flip, rigidbody.velocity.y, 0);
				}
			}
		}
		else if(action == ACTION_IDLE_UP)
		{
			// A player level with or below it within 250 by 350 starts the ceiling chase.
			// Otherwise it only checks whether to drop.
			if (dy <= 0 && rx < 250 && ry < 350) {
				Follow_Up();
			} else {
				CheckAndFall(dx, dy, rx, ry, fireMan);
			}
		}
	}

	private bool CheckAndFall (float dx, float dy, float rx, float ry, Pompier fireman)
	{
		// It drops when the player is at or below it, within 100 horizontally and 350 vertically,
		// and in line of sight. It then falls while moving toward the player.
		if (dy <= 0 && rx < 100 && ry < 350 && CanFall (fireman)) {
			Fall ();
			flip = Mathf.Sign(dx);
			rigidbody.velocity = new Vector3(SPEED_CRAWLING*flip, 0, 0);
			return true;
		}
		return false;
	}

	private bool canRay(int index)
	{
		// Example: from 0 the calls return false five times and true on the sixth, as the counter
		// cycles 1 to 5 and then 0.
		rayTick [index] = (rayTick[index] + 1) % RAY_THRESHOLD;
		return rayTick [index] == 0;
	}

	private void Idle_Up()
	{
		skeleton.state.SetAnimation("walk", true);
		action = ACTION_IDLE_UP;
		rigidbody.useGravity = false;
		rigidbody.velocity = Vector3.zero;
		followMinTime = 0f;
	}

	private void Idle_Down()
	{
		skeleton.state.SetAnimation("walk", true);
		action = ACTION_IDLE_DOWN;
		rigidbody.useGravity = true;
		// Idle ground crawling starts in a random direction for 3 s and clears the chase time.
		flip = (Random.value >= 0.5f)? 1 : -1;
		crawlingTime = 3;
		followMinTime = 0f;
	}

	private void Follow_Down()
	{
		skeleton.state.SetAnimation("walk", true);
		action = ACTION_FOLLOWING_DOWN;
		rigidbody.useGravity = true;
	}

	private void Follow_Up()
	{
		skeleton.state.SetAnimation("walk", true);
		action = ACTION_FOLLOWING_UP;
		rigidbody.useGravity = false;
	}

	private bool Climb (bool force)
	{
		if (canRay (0) || force) {
			ray.origin = transform.position;
			ray.direction = Vector3.up;
			if (Physics.Raycast (ray, out hit, Mathf.Infinity, 1 << 9)) {
				stringBottom = transform.localPosition.y;
				// The string runs up to 20 units below the local y of the object that was hit.
				stringTop = hit.transform.localPosition.y - 20;
				spriteString.transform.localScale = new Vector3 (spriteString.transform.localScale.x, -(stringBottom - stringTop), 1);
				rigidbody.velocity = Vector3.zero;
				rigidbody.useGravity = false;
				action = ACTION_CLIMBING;
				followMinTime = 0f;
				skeleton.state.SetAnimation("walk", true);	
				return true;
			}
		}
		return false;
	}

	private bool CanFall (Pompier fireman)
	{
		bool playerInSight = false;

		if (canRay (1)) {
			ray.origin = transform.position;
			ray.direction = (fireman.transform.position - ray.origin).normalized;
			int layer = this.footCollider.gameObject.layer;

			// The foot collider is moved to layer 2, Unity's Ignore Raycast layer, so it can't
			// block the line of sight. Its layer is restored right after the ray.
			this.footCollider.gameObject.layer = 2;
			// Only a ray whose first hit on layers 9 or 10 is the player counts as sight.
			if (Physics.Raycast (ray, out hit, Mathf.Infinity, 1 << 9 | 1 << 10) && hit.transform.gameObject == fireman.gameObject) {
				playerInSight = true;
			}
			this.footCollider.gameObject.layer = layer;
		}

		return playerInSight;
	}

	private bool HasAnchor ()
	{
		// On frames without a ray it assumes it is still anchored. On ray frames the ceiling must
		// be less than 0.1 units above.
		if (canRay (2)) {
			ray.origin = transform.position;
			ray.direction = Vector3.up;
			if (Physics.Raycast (ray, out hit, Mathf.Infinity, 1 << 9)) {
				return (hit.distance < 0.1f);
			}
			return false;
		}
		return true;
	}

	private void Fall()
	{
		Sounds.snd_mob6_detect.Play();
		spriteString.transform.localScale = new Vector3 (spriteString.transform.localScale.x, 1, 1);
		// A new chase time from 0.5 to 3 s is drawn here, so landing after a drop leads to
		// following.
		followMinTime = Random.Range (0.5f, 3f);
		action = ACTION_FALLING;
		rigidbody.useGravity = true;
		skeleton.state.SetAnimation("fall", true);
	}

	public override void Die ()
	{
		Sounds.snd_mob6_kill.Play();
		GameManager.GiveBonus(transform.position, Config.bonuses.spider, false);
		GameManager.Instance.spiderExtinguish++;
		Destroy(this.gameObject);
		
	}
	
	
	
	public override void OnGoutteHit (Goutte goutte)
	{
		// Each drop takes 0.1 of life, and Die runs once life goes below 0.
		if(life>0){
			life-=.1f;
			if(life<0){
				Die ();
			}
			// Knockback applies only in ground states, so climbing or ceiling-bound enemies are
			// not pushed sideways.
			if(action != ACTION_CLIMBING 
				&& action != ACTION_IDLE_UP
				&& action != ACTION_FOLLOWING_UP
				) {
				if(goutte.GetComponent<Goutte>().vel.x>0){
					rigidbody.velocity = new Vector3(1.5f,rigidbody.velocity.y,0);
				}else{
					rigidbody.velocity = new Vector3(-1.5f,rigidbody.velocity.y,0);
				}
			}
			goutte.ruisselle ();
		}
		
		
		
	}
	
	void OnCollisionEnter (Collision collision){
		col(collision);
	}
	
	void OnCollisionStay(Collision collision){
		col(collision);
	}
	
	void col (Collision c){
		bool up = false;
		bool left = false;
		bool right = false;
		float bottom = 0f;
		
		for (int i = 0; i < c.contacts.Length; i++) {
			
			// While climbing, a contact with normal y about -1 marks the surface above. stringTop
			// is set 20 units below that contact and the enemy switches to ceiling idling.
			if (Common.ApproximatelyEquals (c.contacts [i].normal.y, -1)) {
				bottom = c.contacts [i].point.y - 20;
				up = true;
			}
			if (Common.ApproximatelyEquals (c.contacts [i].normal.x, 1)) {
				right = true;
			}
			if (Common.ApproximatelyEquals (c.contacts [i].normal.x, -1)) {
				left = true;
			}
		}
		// A side contact with normal x about -1 sets flip to -1 while idling on the ground, and
		// the opposite normal sets it to 1. While following on the ground, either side contact
		// makes it try to climb.
		if(left) {
			if (action == ACTION_IDLE_DOWN) {
				flip = -1;
			}
			if (action == ACTION_FOLLOWING_DOWN) {
				Climb (false);
			}
		}
		if(right) {
			if(action == ACTION_IDLE_DOWN) {
				flip = 1;
			}
			if (action == ACTION_FOLLOWING_DOWN) {
				Climb (false);
			}
		}
		if (up && action == ACTION_CLIMBING) {
			stringTop = bottom;
			Idle_Up ();
		}
	}
}
