using UnityEngine;

/// <summary>
/// Singleton of the level scene ("ScenePlay3"): loads the level chosen in the menus, keeps the camera
/// on the fireman, the lists of level objects, and spawns coins, tanks, drops and projectiles.
/// </summary>
public class GameManager : MonoBehaviour {

	/// <summary>
	/// Status while the level plays; anything else stops the level objects.
	/// </summary>
	public const int RUNNING = 1;
	/// <summary>
	/// Status once the level is over (exit reached or level missing).
	/// </summary>
	public const int ENDED = 2;

	private static GameManager _instance;
	public static GameManager Instance {
		get { return _instance; }
	}
	public static GameManager instance {
		get { return _instance; }
	}

	public static Camera mainCamera;
	/// <summary>
	/// Half size, in world units (uiScale panel units each), of the zone around the camera where objects are shown and
	/// updated: 800 by 600 panel units.
	/// </summary>
	public static int tailleZoneX = 8;
	public static int tailleZoneY = 6;
	/// <summary>
	/// Panel units per physics unit: a drop moves by vel * uiScale per second, and a projectile falls by
	/// gravity * uiScaleY.
	/// </summary>
	public static float uiScaleX = 100f;
	public static float uiScaleY = 100f;
	/// <summary>
	/// Decor atlases, one per world (index world-1).
	/// </summary>
	public static UIAtlas[] ATLAS;

	public static ListOf<BaseEntity> ennemies = new ListOf<BaseEntity>();
	public static ListOf<BaseEntity> activeEnnemies = new ListOf<BaseEntity>();
	public static ListOf<BlocSwitch> switches = new ListOf<BlocSwitch>();
	public static ListOf<ISwitchable> switchables = new ListOf<ISwitchable>();
	public static ListOf<UpDown> platforms = new ListOf<UpDown>();
	public static ListOf<Pompier> pompiers = new ListOf<Pompier>();
	public static Decor[] decors;

	// Set in the scene.
	public Camera gameCamera;
	public UIAtlas[] atlasWorlds;
	public UIAtlas AtlasFire;
	public GameObject panelGame;
	public GameObject mBando;
	public PhysicMaterial defaultMaterial;
	public float ratioEnnemiSpeed = 1f;
	public float tailleBlocs = 50f;

	public GameObject prefabDecor;
	public GameObject prefabUpDown;
	public GameObject prefabBorne;
	public GameObject prefabPompier;
	public GameObject prefabCoin;
	public GameObject prefabTank;
	public GameObject prefabEnnemi2;
	public GameObject prefabEnnemi3;
	public GameObject prefabEnnemi4;
	public GameObject prefabEnnemi5;
	public GameObject prefabEnnemi6;
	public GameObject prefabVictim;
	public GameObject prefabExit;
	public GameObject prefabPic;
	public GameObject prefabTeleporter;
	public GameObject prefabEventBloc;
	public GameObject prefabTruc;
	public GameObject prefabBackground;
	public GameObject prefabHiddenObject;
	public GameObject prefabTalky;
	public GameObject prefabPoufAnim;
	public GameObject prefabRelicAnim;

	// Level state.
	public int Status;
	public Pompier Player1;
	public GameObject mTruc;
	/// <summary>
	/// The victims still to rescue, filled in order by Victim.setVictim; a rescued one is cleared.
	/// </summary>
	public GameObject mDudeA;
	public GameObject mDudeB;
	public GameObject mDudeC;
	/// <summary>
	/// Coins picked up in this level, banked by the exit.
	/// </summary>
	public int pieceOwned;
	public int slimeExtinguish;
	public int bomberExtinguish;
	public int throwerExtinguish;
	public int spiderExtinguish;
	/// <summary>
	/// Victims rescued, by slot (A, B, C): the exit turns them into stars.
	/// </summary>
	internal bool[] rescued = new bool[3];

	public void Awake() {
		_instance = this;
		mainCamera = gameCamera;
		ATLAS = atlasWorlds;
		activeEnnemies.Clear();
	}

	public void Start() {
		VarsManager vars = VarsManager.Instance;
		// The same music as AudioPlayerEx.toggleMusic: world 3 has its own.
		if (vars.worldToLoad == 3) {
			Musics.music_ingame2.PlayFade(1);
		} else {
			Musics.music_ingame1.PlayFade(1);
		}
		if (LevelLoader.Initialize(vars.worldToLoad, vars.levelToLoad)) {
			Status = RUNNING;
		} else {
			Status = ENDED;
			vars.loadGame = false;
			vars.loadMenu = true;
			Application.LoadLevel("SceneLoading");
		}
	}

	public void Update() {
		if (Status != RUNNING) {
			return;
		}
		Transform cam = mainCamera.transform;
		if (Player1 != null) {
			Vector3 p = Player1.transform.position;
			cam.position = new Vector3(p.x, p.y, cam.position.z);
		}
		Vector3 c = cam.position;
		activeEnnemies.Clear();
		for (int i = 0; i < ennemies.Count; i++) {
			BaseEntity e = ennemies[i];
			if (e == null) {
				continue;
			}
			Vector3 p = e.transform.position;
			if (Mathf.Abs(p.x - c.x) <= tailleZoneX && Mathf.Abs(p.y - c.y) <= tailleZoneY) {
				activeEnnemies.Add(e);
			}
		}
	}

	/// <summary>
	/// The atlas holding sprite "decor"+id (Decor and Pic name their sprites so), else the world's.
	/// </summary>
	public static UIAtlas getAtlas(int id) {
		string name = "decor" + id;
		for (int i = 0; i < ATLAS.Length; i++) {
			if (ATLAS[i] != null && ATLAS[i].GetSprite(name) != null) {
				return ATLAS[i];
			}
		}
		return ATLAS[VarsManager.Instance.worldToLoad - 1];
	}

	public static void AddEnnemie(BaseEntity e) {
		ennemies.Add(e);
	}

	/// <summary>
	/// A coin at world position (x, y) thrown with velocity (vx, vy); Coin.Start sets it up from
	/// these, with a value of 1 whatever the value given.
	/// </summary>
	public static Coin newCoin(float x, float y, float vx, float vy, int value) {
		GameObject go = (GameObject)Object.Instantiate(Instance.prefabCoin);
		go.transform.parent = Instance.panelGame.transform;
		go.transform.localScale = Vector3.one;
		go.transform.position = new Vector3(x, y, 0);
		go.GetComponent<Rigidbody>().velocity = new Vector3(vx, vy, 0);
		return go.GetComponent<Coin>();
	}

	/// <summary>
	/// A water tank at world position (x, y); Tank.Start sets it up from there. A tank has no
	/// movement of its own: the velocity goes to its Rigidbody when the prefab has one.
	/// </summary>
	public static Tank newTank(float x, float y, float vx, float vy, int value) {
		GameObject go = (GameObject)Object.Instantiate(Instance.prefabTank);
		go.transform.parent = Instance.panelGame.transform;
		go.transform.localScale = Vector3.one;
		go.transform.position = new Vector3(x, y, 0);
		Rigidbody body = go.GetComponent<Rigidbody>();
		if (body != null) {
			body.velocity = new Vector3(vx, vy, 0);
		}
		return go.GetComponent<Tank>();
	}

	/// <summary>
	/// A water drop at panel position (x, y) with velocity (vx, vy) in physics units, living `life`.
	/// </summary>
	public static void newGoutte(float x, float y, float vx, float vy, float life) {
		GameObject go = new GameObject("Goutte");
		Sprite sprite = go.AddComponent<Sprite>();
		Goutte goutte = go.AddComponent<Goutte>();
		goutte.setGoutte(new Vector3(x, y, 0), new Vector2(vx, vy), life);
		sprite.SpriteName = "goutte";
	}

	/// <summary>
	/// A projectile at panel position (x, y) shot at angle degrees (0 right, 90 up) and speed in panel
	/// units per second.
	/// </summary>
	public static void newProjectile(float x, float y, float angle, float speed) {
		float a = angle * Mathf.Deg2Rad;
		LevelLoader.add_Projectile2(new Vector3(x, y, 0), new Vector3(Mathf.Cos(a) * speed, Mathf.Sin(a) * speed, 0));
	}

	/// <summary>
	/// Throws the coins of this kind of bonus from the world position, in a fan upward, and adds its
	/// xp (Config tables). The flag is false at every call and changes nothing.
	/// </summary>
	public static void GiveBonus(Vector3 position, Config.bonuses bonus, bool flag) {
		int coins = Config.BONUS_COINS[(int)bonus];
		for (int i = 0; i < coins; i++) {
			float angle = coins > 1 ? 45f + 90f * i / (coins - 1) : 90f;
			float a = angle * Mathf.Deg2Rad;
			newCoin(position.x, position.y, Mathf.Cos(a) * 1f, Mathf.Sin(a) * 2.5f, 1);
		}
		VarsManager.Instance.addXp(Config.BONUS_XP[(int)bonus]);
	}
}
