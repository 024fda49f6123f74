/*
 * A patrolling enemy that, while on screen and lit, spawns Fire objects (registered as Ennemi1
 * enemies) near itself, kills the player on contact and walks back and forth over moveX blocks
 * from where it stands. Water drops in OnGoutteHit put it out. While out it is harmless and shows
 * spriteFleche. A player falling onto it squashes it and starts a one-second countdown to Die. If
 * it is left alone it relights after seven seconds. setEnnemi has to run before Update, because it
 * loads the skeleton and sets life.
 */
using UnityEngine;

public class Ennemi3 : BaseEntity {


	/// <summary>
	/// Countdown to the next fire spawn. A spawn resets it to 0.1 s, while a blocked cell leaves it
	/// at or below zero, so the check repeats on the next frame.
	/// </summary>
	private float timeSpawnFeu;

	public UISprite spriteFleche;
	private float flip;
	public GameObject mAnim;
	/// <summary>
	/// 1 while lit. Each water drop lowers it by 0.1, and it is clamped at 0 when the enemy goes
	/// out. It returns to 1 on relighting.
	/// </summary>
	private float life;
	/// <summary>
	/// Stays 0 until the extinguished enemy is squashed. It then starts at 0.01 and grows with
	/// frame time, and Die is called once it reaches 1 s.
	/// </summary>
	private float timeMort;
	private bool dead;
	private float startX;
	/// <summary>
	/// Patrol length in blocks. Its sign picks the side of startX the enemy walks on, and Update
	/// replaces 0 with 2.
	/// </summary>
	public float moveX;
	private SkeletonAnimation spine;


	/// <summary>
	/// Seconds spent extinguished and not squashed. Blinking starts past 6 s and relighting happens
	/// past 7 s.
	/// </summary>
	private float timeRallume;
	/// <summary>
	/// Blink phase swept from 1 down to -1 at 15 per second. Its sign picks the lit or unlit walk
	/// animation just before relighting.
	/// </summary>
	private float timeBlinkRallume;

	public void setEnnemi (Vector3 pos, float mX){
		// The patrol is anchored on the current local position, not on pos.
		startX = transform.localPosition.x;
		moveX= mX;
		flip = 1;
		life = 1;
		spine = mAnim.GetComponent<SkeletonAnimation>();
		spine.skeletonDataAsset = SpineData.Instance.dataEnnemi3;
		spine.Initialize();
		spine.state.SetAnimation("walk", true);
		spriteFleche.gameObject.SetActiveRecursively(false);
	}

	// Update is called once per frame
	public void Update () {

		if (GameManager.Instance.Status!=GameManager.RUNNING){
			rigidbody.velocity = new Vector3(0,rigidbody.velocity.y,rigidbody.velocity.z);
			return;
		}

		if(moveX == 0) moveX = 2;

		// Detection du pompier
		rigidbody.velocity = new Vector3(0,rigidbody.velocity.y,rigidbody.velocity.z);
		Vector3 cam =  GameManager.mainCamera.transform.position;
		// Outside the camera zone the enemy is only hidden and kept from moving horizontally.
		// Spawning, patrol, contact checks and all timers pause.
		if(Mathf.Abs(transform.position.x - cam.x)>GameManager.tailleZoneX || Mathf.Abs(transform.position.y - cam.y)>GameManager.tailleZoneY){
			mAnim.renderer.enabled = false;
		}else{
			mAnim.renderer.enabled =true;
			timeSpawnFeu -= Time.deltaTime;

			if(timeSpawnFeu<=0 && life>0 && !dead){

				bool blocked = false;
				// The spawn cell is the position shifted by (-2, +2) and snapped by Common.RoundTo
				// to a 50-unit grid, so repeated spawns aim at the same cell.
				float pX = Common.RoundTo(transform.localPosition.x-2f,50f);
				float pY = Common.RoundTo(transform.localPosition.y+2f,50f);
				var ennemies = GameManager.ennemies;
				for(int i = 0; i<ennemies.Count; i++){
					BaseEntity monstre = ennemies[i];
					// Only a BaseType 1 entity within 50 units of the cell on both axes blocks the
					// spawn, which keeps fires from stacking there.
					if(monstre!=null && monstre.BaseType==1)
					{
						var monstrePos = monstre.transform.localPosition;
						if(Common.Absi(monstrePos.x-pX)<50f && Common.Absi(monstrePos.y-pY)<50f)
						{
							blocked = true;
							break;
						}
					}
				}
				if(!blocked)
				{
					timeSpawnFeu = .1f;
					GameObject gG = (Fire.create()).gameObject;
					gG.transform.localPosition = new Vector3(pX,pY,0);
					Ennemi1 e = gG.GetComponent<Ennemi1>();
					e.giveNothing = true;
					GameManager.AddEnnemie(e);
					Sounds.snd_mob3_detect.Play();
				}



			}



			// Example with moveX 2 and tailleBlocs 50: the enemy turns left beyond startX+100 and
			// turns right again below startX. A negative moveX mirrors this range to the left of
			// startX.
			if(moveX>0){
				if(transform.localPosition.x>startX+moveX*GameManager.Instance.tailleBlocs){
					flip=-1;
				}
				if(transform.localPosition.x<startX){
					flip=1;
				}
			}else if(moveX<0){
				if(transform.localPosition.x<startX+moveX*GameManager.Instance.tailleBlocs){
					flip=1;
				}
				if(transform.localPosition.x>startX){
					flip=-1;
				}
			}


			// A squashed enemy stops walking while its death timer runs.
			if(timeMort==0){
				rigidbody.velocity = new Vector3(GameManager.Instance.ratioEnnemiSpeed*.5f*flip,rigidbody.velocity.y,rigidbody.velocity.z);
			}else{
				rigidbody.velocity = new Vector3(0,rigidbody.velocity.y,rigidbody.velocity.z);
			}

			mAnim.transform.localScale = new Vector3(1*-flip,1,1);


			Pompier pompier = GameManager.Instance.Player1;
			Vector3 playerPos = pompier.transform.localPosition;
			// While lit, a player within 50 units on both axes is killed.
			if(Mathf.Abs((transform.localPosition.x-playerPos.x))<50){
				if(Mathf.Abs((transform.localPosition.y-playerPos.y))<50 && life > 0){
					pompier.laMort();
				}
			}
			if(Mathf.Abs((transform.localPosition.x-playerPos.x))<50){
				// Once extinguished, it can only be squashed by a player within 50 x and 30 y who
				// is falling faster than 0.2. The player is then bounced upward at 2.
				if(Mathf.Abs((transform.localPosition.y-playerPos.y))<30 && life <= 0){
					if(pompier.rigidbody.velocity.y<-.2f && timeMort == 0){
						spine.state.SetAnimation("ecraser", false);
						Sounds.snd_mob3_kill.Play();
						spriteFleche.gameObject.SetActiveRecursively(false);
						if(timeMort==0){
							timeMort =.01f;
						}
						pompier.rigidbody.velocity = new Vector3(pompier.rigidbody.velocity.x,2, 0);
					}

				}

			}

			if(timeMort>0){
				timeMort+=Time.deltaTime;
			}

			if(!dead && timeMort >= 1){
				Die ();
			}


			timeBlinkRallume -= 15*Time.deltaTime;
			// The phase resets to 1 each time it drops below -1, giving one full blink cycle about
			// every 0.13 s.
			while(timeBlinkRallume<-1)
			{
				timeBlinkRallume=1;
			}
			
			if(!dead && life <= 0 && timeMort == 0){
				timeRallume += Time.deltaTime;
				if(timeRallume>7){
					spine.state.SetAnimation("walk",true);
					spriteFleche.gameObject.SetActiveRecursively(false);
					life = 1;
					timeRallume = 0;
				}
				// Between 6 and 7 s it flashes between the lit and unlit walk animations. Each
				// animation is set only if it isn't already playing, so it doesn't restart every
				// frame.
				if(timeRallume>6 && timeRallume<7){
					
					if(timeBlinkRallume>0){
						if(!spine.state.Animation.Name.Equals("walk")){
							spine.state.SetAnimation("walk",true);
						}
					}else{
						if(!spine.state.Animation.Name.Equals("walk-eteint")){
							spine.state.SetAnimation("walk-eteint",true);
						}
					}
				}

			}

		}
	}


	/// <summary>
	/// Awards the crawler bonus at the world position and counts one slime extinguished before
	/// destroying the object.
	/// </summary>
	public override void Die ()
	{
		GameManager.GiveBonus(transform.position, Config.bonuses.crawler, false);
		GameManager.Instance.slimeExtinguish++;
		Destroy(this.gameObject);
		dead = true;

	}



	public override void OnGoutteHit (Goutte goutte)
	{
		// While lit, each hit takes 0.1 of life. Reaching 0 switches to the unlit walk and shows
		// the arrow sprite.
		if(life>0){
			life-=.1f;
			if(life<=0){
				life = 0;
				spine.state.SetAnimation("walk-eteint",true);
				spriteFleche.gameObject.SetActiveRecursively(true);
			}
		}

		// The knockback applies lit or not, pushing the enemy at 1.5 in the drop's horizontal
		// direction.
		if(goutte.vel.x>0){
			rigidbody.velocity = new Vector3(1.5f,rigidbody.velocity.y,0);
		}else{
			rigidbody.velocity = new Vector3(-1.5f,rigidbody.velocity.y,0);
		}
		goutte.ruisselle ();

	}
}
