/*
 * A thrower that keeps its distance from the player and lobs projectiles. On every visible frame
 * Update calls collisionPompier. collisionPompier kills the player on contact, backs away when the
 * player is too close and closes in when the player is a little too far. Inside a middle band it
 * faces the player and shoots every second. Update counts down the shot cooldown and queues the
 * walk animation again once the shoot animation has finished. Off camera it is hidden and all of
 * its logic, cooldown included, pauses.
 */
using UnityEngine;

public class Ennemi5 : BaseEntity {
	public FootCollider footCollider;
	public GameObject mAnim;
	private SkeletonAnimation spine;

	
	private float timeMort;
	private float life;
	private float timeShoot;
	/// <summary>
	/// A random factor from 0.9 to 1.1 that scales every distance band, so individual throwers keep
	/// slightly different ranges.
	/// </summary>
	private float rndDist;
	private float flip;

	public void setEnnemi (Vector3 pos){
		transform.parent = GameManager.Instance.panelGame.transform;
		transform.localPosition = pos;
		transform.localScale = Vector3.one;
		flip = 1;
		life = 1;
		spine = mAnim.GetComponent<SkeletonAnimation>();
		spine.skeletonDataAsset = SpineData.Instance.dataEnnemi5;
		spine.Initialize();
		spine.state.SetAnimation("walk", true);
		rndDist = .9f + UnityEngine.Random.value*.2f;

	}
	// Use this for initialization
	void Start () {
		setEnnemi(transform.localPosition);
	}
	
	// Update is called once per frame
	
	void Update () {
		
		if(GameManager.Instance.Status!=GameManager.RUNNING){
			rigidbody.velocity = new Vector3(0,rigidbody.velocity.y,rigidbody.velocity.z);
			return;
		}
		
		// Detection du pompier
		Transform cam =  GameManager.mainCamera.transform;
		if(Mathf.Abs(transform.position.x - cam.position.x)>GameManager.tailleZoneX || Mathf.Abs(transform.position.y - cam.position.y)>GameManager.tailleZoneY){
			mAnim.renderer.enabled = false;
			return;
		}
		mAnim.renderer.enabled =true;
		
		
		mAnim.transform.localScale = new Vector3(1*flip,1,1);
		collisionPompier();
		if(timeMort>0){
			timeMort+=Time.deltaTime;
		}
		
		
		if(timeMort >= 1){
			Destroy(this.gameObject);
		}
		
		if(timeShoot>0){
			timeShoot-=Time.deltaTime;
		}



		// Once the one-shot shoot animation has played through, walk is queued to follow it.
		if(spine.state.Animation.Name.Equals("shoot") && spine.state.Time>=spine.state.Animation.Duration)
		{
			spine.state.AddAnimation("walk", true);
		}
		
		
	}
	
	
	public void collisionPompier(){
		Pompier pompier = GameManager.instance.Player1;
		float speed = GameManager.Instance.ratioEnnemiSpeed*.6f;
		float dX = transform.localPosition.x-pompier.transform.localPosition.x;
		float dY = transform.localPosition.y-pompier.transform.localPosition.y;
		// Euclidean distance, used for the range bands, while the contact kill uses a 45-unit box.
		float distance = Mathf.Sqrt(dX*dX+dY*dY);
		if(Common.Absi(dX)<45 && Common.Absi(dY)<45){
			pompier.laMort();
			return;
		}
		// Example with rndDist 1: at distance 250 it backs away, at 350 it closes in, and at 305
		// or 500 it stands still. The 300 to 310 gap is a band where it holds position.
		if(distance<300*rndDist){
			if(GameManager.Instance.Player1.transform.position.x<transform.position.x){
				rigidbody.velocity = new Vector3(speed,rigidbody.velocity.y,rigidbody.velocity.z);
				flip = -1;
			}
			if(GameManager.Instance.Player1.transform.position.x>transform.position.x){
				rigidbody.velocity = new Vector3(-speed,rigidbody.velocity.y,rigidbody.velocity.z);
				flip = 1;
			}
		}else if(distance>310*rndDist && distance<400*rndDist){
			if(GameManager.Instance.Player1.transform.position.x<transform.position.x){
				rigidbody.velocity = new Vector3(-speed,rigidbody.velocity.y,rigidbody.velocity.z);
				flip = 1;
			}
			if(GameManager.Instance.Player1.transform.position.x>transform.position.x){
				rigidbody.velocity = new Vector3(speed,rigidbody.velocity.y,rigidbody.velocity.z);
				flip = -1;
			}
		}else{
			rigidbody.velocity = new Vector3(0,rigidbody.velocity.y,rigidbody.velocity.z);
		}
		
		// Between 100 and 310 times rndDist it faces the player. When the one-second cooldown is
		// over, it fires one projectile at speed 470, at angle 45 if the player is to its right
		// and 135 otherwise.
		if(distance<310*rndDist && distance>100*rndDist){
			
			if(GameManager.Instance.Player1.transform.position.x<transform.position.x){
				flip = 1;
			}
			if(GameManager.Instance.Player1.transform.position.x>transform.position.x){
				flip = -1;
			}
			
			if(timeShoot<=0){
				timeShoot = 1;

				spine.state.AddAnimation("shoot", false);

				Sounds.snd_mob5_shoot.Play();
				if(transform.position.x<GameManager.Instance.Player1.transform.position.x){
					GameManager.newProjectile(transform.localPosition.x , transform.localPosition.y  , 45, 470);
				}else{
					GameManager.newProjectile(transform.localPosition.x , transform.localPosition.y  , 135, 470);
				}
			}
		}
		
		
	}
	
	
	public override void Die ()
	{
		
		Sounds.snd_mob5_kill.Play();
		GameManager.GiveBonus(transform.position, Config.bonuses.thrower, false);
		GameManager.Instance.throwerExtinguish++;
		Destroy(this.gameObject);
		
	}
	
	
	
	public override void OnGoutteHit (Goutte goutte)
	{
		// Each drop takes 0.1 of life, and Die runs once life goes below 0. Later drops have no
		// effect.
		if(life>0){
			life-=.1f;
			if(life<0){
				life = 0;
				Die ();
			}
			
			
			
			if(goutte.GetComponent<Goutte>().vel.x>0){
				rigidbody.velocity = new Vector3(1.5f,rigidbody.velocity.y,0);
			}else{
				rigidbody.velocity = new Vector3(-1.5f,rigidbody.velocity.y,0);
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
	
	/// <summary>
	/// Gives the same hop as the bomber when pushed sideways at a contact above its center while
	/// grounded.
	/// </summary>
	void col (Collision collision){
		bool topOfMonster = false;
		for (int i = 0; i < collision.contacts.Length; i++) {
			
			if (collision.contacts [i].point.y >= transform.position.y) {
				topOfMonster = true;
			} 
		}
		if (topOfMonster) {
			if (collision.impactForceSum.x != 0) {
				if(footCollider.isTouch){
					rigidbody.velocity = new Vector3 (rigidbody.velocity.x, 2.5f, rigidbody.velocity.z);
				}
			}
		}
		
	}
}
