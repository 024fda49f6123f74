/*
 * A bomber that chases the player and bursts into seven projectiles. Update hides and freezes it
 * off camera, advances a blink phase and calls collisionPompier. collisionPompier kills the player
 * on contact and steers toward a player inside a 700 by 600 zone. It also lights a fuse when the
 * player comes within 250 by 100. From then on the fuse counts up to one second whatever the
 * distance, with the sprite blinking, before the burst, and the object is destroyed in that same
 * Update. Enough water drops destroy it first through Die.
 */
using UnityEngine;

public class Ennemi4 : BaseEntity {

	public GameObject mAnim;

	private bool exploded;
	public FootCollider footCollider;
	private float flip;

	private float timeBlink;
	private float timeExplode;

	/// <summary>
	/// True while the player is inside the chase zone, so the detect sound starts only once per
	/// entry.
	/// </summary>
	private bool detect;
	private float life;
	private SkeletonAnimation spine;


	public void setEnnemi (Vector3 pos){
		transform.parent = GameManager.Instance.panelGame.transform;
		transform.localPosition = pos;
		transform.localScale = Vector3.one;
		flip = 1;

		spine = mAnim.GetComponent<SkeletonAnimation>();
		spine.skeletonDataAsset = SpineData.Instance.dataEnnemi2;
		spine.Initialize();
		spine.state.SetAnimation("walk", true);
		life = 1;
		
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

		// The phase rises by 15 per second and wraps from above 1 to -1. While the fuse burns, the
		// sprite shows only on the non-negative half.
		timeBlink+=15*Time.deltaTime;
		if(timeBlink>1){
			timeBlink=-1;
		}

		mAnim.transform.localScale = new Vector3(1*flip,1,1);
		collisionPompier();

		if(timeExplode>0){
			
			if(timeBlink>=0){
				mAnim.renderer.enabled =true;
			}else{
				mAnim.renderer.enabled =false;
				
			}
			
			timeExplode+=Time.deltaTime;
		}


		if(exploded){
			Destroy(this.gameObject);
		}




	}


	public void collisionPompier(){
		float speed = GameManager.Instance.ratioEnnemiSpeed*.7f;
		Pompier pompier = GameManager.instance.Player1;
		if(Common.Absi(transform.localPosition.x-pompier.transform.localPosition.x)<45){
			if(Common.Absi(transform.localPosition.y-pompier.transform.localPosition.y)<45){
				pompier.laMort();
				return;
			}
		}


		// Seven shots fan out from 10 to 142 degrees in steps of 22, each with a random speed from
		// 375 to 625. The burst happens on the frame after the fuse reaches 1 s.
		if(timeExplode>=1){
			for(int f = 0; f<7; f++){
				GameManager.newProjectile(transform.localPosition.x, transform.localPosition.y, 10+f*22, 375 + UnityEngine.Random.value*250);
			}
			exploded = true;
			Sounds.snd_mob4_kill.Play();
		}

		if(Mathf.Abs(transform.localPosition.x-pompier.transform.localPosition.x)<700){
			// Within 10 units horizontally it stops instead of chasing.
			if(Mathf.Abs(transform.localPosition.x-pompier.transform.localPosition.x)>10){
				if(Mathf.Abs(transform.localPosition.y-pompier.transform.localPosition.y)<600 && !exploded){
					if(!detect){
						if(!Sounds.snd_mob4_detect.isPlaying){
							Sounds.snd_mob4_detect.Play();
						}

						detect = true;
					}
					if(Mathf.Abs(transform.localPosition.x-pompier.transform.localPosition.x)<250){
						if(Mathf.Abs(transform.localPosition.y-pompier.transform.localPosition.y)<100){
							// The fuse is lit only once. The small positive value is what lets
							// Update start counting it.
							if(timeExplode==0){
								timeExplode= 0.001f;
							}
						}
					}
					
					// flip is 1 when heading left and -1 when heading right, and Update uses it
					// directly as the skeleton's x scale.
					if(pompier.transform.position.x<transform.position.x){
						rigidbody.velocity = new Vector3(-speed,rigidbody.velocity.y,rigidbody.velocity.z);
						flip = 1;
					}
					if(pompier.transform.position.x>transform.position.x){
						rigidbody.velocity = new Vector3(speed,rigidbody.velocity.y,rigidbody.velocity.z);
						flip = -1;
					}
					return;
				}
			}
		}
		// Out of range or exploded, it stops moving horizontally and clears detect.
		rigidbody.velocity = new Vector3(0,rigidbody.velocity.y,rigidbody.velocity.z);
		detect = false;
		return;

	}
	
	
	public override void Die ()
	{
		Sounds.snd_mob5_kill.Play();
		GameManager.GiveBonus(transform.position, Config.bonuses.bomber, false);
		GameManager.Instance.bomberExtinguish++;
		Destroy(this.gameObject);
		
	}
	
	
	
	public override void OnGoutteHit (Goutte goutte)
	{
		// Each drop takes 0.05, and Die runs only after life falls below 0, so roughly twenty hits
		// are needed. Later drops are ignored.
		if(life>0){
			life-=.05f;
			if(life<0){
				life = 0;
				Die();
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
	/// The enemy hops upward at 2.5 when a contact point is at or above its center, the collision
	/// has sideways impact force and its feet are touching ground.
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
