using UnityEngine;

/// <summary>
/// The fireman: the player's controls (run, jump, jetpack, hose) with the shop's upgrades and the
/// headquarters' outfit, a water reservoir, the last checkpoint (start or hydrant), and death, which
/// sends him back to that checkpoint unless a spare hit is left.
/// </summary>
public class Pompier : MonoBehaviour {

	/// <summary>
	/// Run speed and jump speed, in physics units per second; the jetpack's thrust against gravity.
	/// </summary>
	const float SPEED = 2f;
	const float JUMP = 4f;
	const float JETPACK = 14f;
	/// <summary>
	/// Share of a base reservoir used per second by the hose and by the jetpack.
	/// </summary>
	const float WATER_HOSE = 0.2f;
	const float WATER_JETPACK = 0.3f;
	/// <summary>
	/// Seconds between two drops of the hose; seconds he is safe after a spare hit.
	/// </summary>
	const float DROP_TIME = 0.05f;
	const float SAFE_TIME = 2f;

	public int playerIndex;
	public BoxCollider mainCollider;
	public FootCollider footCollider;
	public GameObject mAnim;
	/// <summary>
	/// Water in the reservoir, from 0 (empty) to 1 (full).
	/// </summary>
	public float water = 1f;
	private Vector3 lastBorne;
	private InputBase input;
	private float flip = 1;
	private bool shooting;
	private bool flying;
	private float timeDrop;
	private float timeSafe;
	private int lives;
	private int canon;
	private float reservoir;

	public void Awake() {
		// Layer 10, the characters' layer, as Boss1 and BubbleBlast take: the spider's sight ray (Ennemi6.CanFall) looks for him there.
		gameObject.layer = 10;
	}

	/// <summary>
	/// The input of the device, the upgrades bought in the shop and the outfit chosen in the
	/// headquarters.
	/// </summary>
	public void Start() {
		if (AndroidPlugin.Core.IsGoogleTV()) {
			input = new InputGoogleTV();
		} else if (AndroidPlugin.Core.IsLexibox()) {
			input = new InputLexibox();
		} else {
			input = new InputBase();
		}
		VarsManager vars = VarsManager.Instance;
		canon = vars.getObjetShopStep("upgrade_canon");
		int jetpack = vars.getObjetShopStep("upgrade_jetpack");
		// Each reservoir step carries half a base reservoir more.
		reservoir = 1f + 0.5f * jetpack;
		lives = vars.getObjetShopStep("upgrade_life");
		SkeletonAnimation spine = mAnim.GetComponent<SkeletonAnimation>();
		spine.Initialize();
		vars.commonPompierSkinUpdater(spine, vars.getSkinHead(), vars.getSkinJacket());
		Skins.All[vars.getSkinJacket()].SetJetPack(spine.skeleton, jetpack);
	}

	public void Update() {
		if (GameManager.Instance.Status != GameManager.RUNNING) {
			rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, 0);
			return;
		}
		input.Update();
		if (timeSafe > 0) {
			timeSafe -= Time.deltaTime;
		}
		float vx = 0;
		if (input.GetKey(KeyCode.LeftArrow)) {
			vx = -SPEED;
			flip = -1;
		} else if (input.GetKey(KeyCode.RightArrow)) {
			vx = SPEED;
			flip = 1;
		}
		float vy = rigidbody.velocity.y;
		bool up = input.GetKey(KeyCode.UpArrow) || input.GetKey(KeyCode.W);
		if (footCollider.isTouch && (input.GetKeyDown(KeyCode.UpArrow) || input.GetKeyDown(KeyCode.W))) {
			vy = JUMP;
			Sounds.snd_fireman_jump.Play();
		}
		rigidbody.velocity = new Vector3(vx, vy, 0);
		mAnim.transform.localScale = new Vector3(flip, 1, 1);

		// The jetpack: up held in the air, while water lasts; FixedUpdate gives the thrust.
		bool fly = up && !footCollider.isTouch && water > 0;
		if (fly) {
			useWater(WATER_JETPACK);
			if (!Sounds.snd_fireman_jetpack_use.isPlaying) {
				Sounds.snd_fireman_jetpack_use.Play();
			}
		} else if (flying) {
			Sounds.snd_fireman_jetpack_use.Stop();
			Sounds.snd_fireman_jetpack_end.Play();
		}
		flying = fly;

		// The hose: drops from the nozzle in the facing direction, further with each canon step.
		bool shoot = input.GetKey(KeyCode.X) && water > 0;
		if (shoot) {
			useWater(WATER_HOSE);
			timeDrop -= Time.deltaTime;
			if (timeDrop <= 0) {
				timeDrop = DROP_TIME;
				Vector3 p = transform.localPosition;
				GameManager.newGoutte(p.x + 25 * flip, p.y + 5, (5f + 2f * canon) * flip, 1f, 1f);
			}
			if (!Sounds.snd_fireman_shoot_loop.isPlaying) {
				Sounds.snd_fireman_shoot_loop.Play();
			}
		} else if (shooting) {
			timeDrop = 0;
			Sounds.snd_fireman_shoot_loop.Stop();
			Sounds.snd_fireman_shoot_end.Play();
		}
		shooting = shoot;
	}

	public void FixedUpdate() {
		if (flying) {
			rigidbody.AddForce(0, JETPACK, 0);
		}
	}

	/// <summary>
	/// Uses water for this frame, at a rate per second of a base reservoir: a bigger reservoir
	/// lasts longer.
	/// </summary>
	private void useWater(float rate) {
		water = Mathf.Max(0f, water - rate * Time.deltaTime / reservoir);
	}

	/// <summary>
	/// Places the fireman at the panel position, which becomes his first checkpoint, full of water.
	/// </summary>
	public void setPompier(Vector3 pos) {
		transform.localPosition = pos;
		lastBorne = pos;
		water = 1f;
	}

	public void refill(float amount = 1) {
		water = Mathf.Min(1f, water + amount);
	}

	public bool IsFullWater() {
		return water >= 1f;
	}

	/// <summary>
	/// Records the hydrant at pos as the checkpoint; true when it differs from the last one.
	/// </summary>
	public bool setLastBorne(Vector3 pos) {
		if (pos == lastBorne) {
			return false;
		}
		lastBorne = pos;
		return true;
	}

	/// <summary>
	/// A hit: while a spare one is left (one per life upgrade) it costs it and he stays, safe for a
	/// moment. Else death: back to the last checkpoint, stopped and full of water; VarsManager counts
	/// it.
	/// </summary>
	public void laMort() {
		if (timeSafe > 0) {
			return;
		}
		if (lives > 0) {
			lives--;
			timeSafe = SAFE_TIME;
			Sounds.snd_fireman_loss_life.Play();
			return;
		}
		Sounds.snd_fireman_dead.Play();
		transform.localPosition = new Vector3(lastBorne.x, lastBorne.y, transform.localPosition.z);
		rigidbody.velocity = Vector3.zero;
		water = 1f;
		VarsManager.Instance.GameOverCount++;
	}
}
