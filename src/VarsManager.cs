using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The persistent game state. The first scene holds it and it lives through every scene load.
/// Every saved value goes to PlayerPrefs under a plain key and is saved at each change.
/// </summary>
public class VarsManager : MonoBehaviour {

	public class RangInfo {
		public string titre;
		/// <summary>
		/// Xp to earn inside the previous rank to reach this one (rank 0 needs none).
		/// </summary>
		public int xpRequired;

		public RangInfo(string titre, int xpRequired) {
			this.titre = titre;
			this.xpRequired = xpRequired;
		}
	}

	public class AchievInfo {
		public string sprite_name;
		public int id_title;
		public int id_description;
		public int current_step;
		public int max_steps;
		public bool disabled;
	}

	private static VarsManager instance = null;
	public static VarsManager Instance {
		get { return instance; }
	}

	// One-shot values the menus, the loading scene and the level pass to each other.
	public int worldToLoad = 1;
	public int levelToLoad = 1;
	public bool loadGame;
	public bool loadMenu;
	public bool twoPlayer;
	public bool masterOfTheKeys;
	public bool firstUse;
	public bool goToLevelSelector;
	public bool goToShop;
	public bool goToShopTabCustom;
	public bool returnToGame;
	public bool tryItHarder;
	public int selectItemShop = -1;
	public int GameOverCount;

	public int rang;
	public RangInfo[] tabRang;
	public List<AchievInfo> listAchievs;

	private static readonly int[] RANK_XP = { 0, 100, 200, 300, 500, 700, 1000, 1300, 1700, 2200 };
	// Achievement ids: 0 Facebook page, 1 share, 2 more games.
	private const int ACHIEVEMENTS = 3;

	public void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);

		firstUse = PlayerPrefs.GetInt("launched", 0) == 0;
		if(firstUse){
			PlayerPrefs.SetInt("launched", 1);
			PlayerPrefs.Save();
		}
		gameMode = PlayerPrefs.GetInt("gameMode", 1);
		if(!IsGameModeAvailable(gameMode)){
			gameMode = 1;
		}

		tabRang = new RangInfo[RANK_XP.Length];
		for(int i=0;i<tabRang.Length;i++){
			tabRang[i] = new RangInfo(TextManager.GetText("res_rank"+i), RANK_XP[i]);
		}
		genRank();

		listAchievs = new List<AchievInfo>();
		for(int i=0;i<ACHIEVEMENTS;i++){
			AchievInfo a = new AchievInfo();
			a.sprite_name = "Achievement"+(i+1);
			a.id_title = i;
			a.id_description = i;
			a.max_steps = 1;
			a.current_step = PlayerPrefs.GetInt("achievement_"+i, 0);
			listAchievs.Add(a);
		}

		AudioPlayerEx.Initialize(gameObject);
	}

	public void FixedUpdate() {
		AudioPlayerEx.FixedUpdate();
	}

	private static void SaveInt(string key, int value) {
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	/*********************** game modes (bits 1, 2, 4) ***********************/

	private static int gameMode = 1;
	public static int GameMode {
		get { return gameMode; }
		set {
			gameMode = value;
			SaveInt("gameMode", value);
		}
	}

	public static bool IsGameModeAvailable(int mode) {
		return mode == 1 || (PlayerPrefs.GetInt("gameModesUnlocked", 1) & mode) != 0;
	}

	public static void UnlockGameMode(int mode) {
		SaveInt("gameModesUnlocked", PlayerPrefs.GetInt("gameModesUnlocked", 1) | mode);
	}

	public static bool HasOtherGameMode() {
		return IsGameModeAvailable(2) || IsGameModeAvailable(4);
	}

	/// <summary>
	/// The next mode still locked (2, then 4), or 0 when all are unlocked.
	/// </summary>
	public static int HasHarderMode() {
		if(!IsGameModeAvailable(2)){
			return 2;
		}
		if(!IsGameModeAvailable(4)){
			return 4;
		}
		return 0;
	}

	/*********************** secrets (killed bosses, burst bubbles) ***********************/

	private static Dictionary<int, bool> secrets = new Dictionary<int, bool>();

	public static bool getSecret(int tagId) {
		bool value;
		if(secrets.TryGetValue(tagId, out value)){
			return value;
		}
		return PlayerPrefs.GetInt("secret_"+tagId, 0) == 1;
	}

	/// <summary>
	/// Always kept for this run; written to PlayerPrefs too when save is true.
	/// </summary>
	public static void setSecret(int tagId, bool save, bool value) {
		secrets[tagId] = value;
		if(save){
			SaveInt("secret_"+tagId, value?1:0);
		}
	}

	/*********************** progression, coins, xp ***********************/

	/// <summary>
	/// world*1000+level of the furthest level reached; 1001 at first.
	/// </summary>
	public int getProgression() {
		return PlayerPrefs.GetInt("progression", 1001);
	}

	/// <summary>
	/// Keeps the furthest of the saved and the given progression.
	/// </summary>
	public void setProgression(int progression) {
		if(progression > getProgression()){
			SaveInt("progression", progression);
		}
	}

	public int getCoins() {
		return PlayerPrefs.GetInt("coins", 0);
	}

	public void addCoins(int n) {
		SaveInt("coins", getCoins()+n);
	}

	public void removeCoins(int n) {
		SaveInt("coins", getCoins()-n);
	}

	public int getXp() {
		return PlayerPrefs.GetInt("xp", 0);
	}

	public void addXp(int xp) {
		SaveInt("xp", getXp()+xp);
		genRank();
	}

	// Total xp at which a rank starts.
	private int rankStart(int r) {
		int sum = 0;
		for(int i=0;i<=r;i++){
			sum += tabRang[i].xpRequired;
		}
		return sum;
	}

	public void genRank() {
		int xp = getXp();
		rang = 0;
		while(rang+1 < tabRang.Length && xp >= rankStart(rang+1)){
			rang++;
		}
	}

	/// <summary>
	/// Xp earned inside the current rank, out of tabRang[rang+1].xpRequired (ItemRang's bar); at the
	/// last rank it stops at that rank's own requirement.
	/// </summary>
	public int getXpNeeded(int xp) {
		int val = xp - rankStart(rang);
		if(rang+1 >= tabRang.Length && val > tabRang[rang].xpRequired){
			val = tabRang[rang].xpRequired;
		}
		return val;
	}

	/*********************** shop, hidden objects, stars ***********************/

	public int getObjetShopStep(string id) {
		return PlayerPrefs.GetInt("shop_"+id, 0);
	}

	public void setObjetShopStep(string id, int step) {
		SaveInt("shop_"+id, step);
	}

	public bool getObjetCache(int world, int id) {
		return PlayerPrefs.GetInt("hidden_"+world+"_"+id, 0) == 1;
	}

	public void setObjetCache(int world, int id) {
		SaveInt("hidden_"+world+"_"+id, 1);
	}

	/// <summary>
	/// One char per star, '1' when earned: "000" when the level has none.
	/// </summary>
	public string getStars(int gameMode, int world, int level) {
		return PlayerPrefs.GetString("stars_"+gameMode+"_"+world+"_"+level, "000");
	}

	/// <summary>
	/// Keeps every star earned before: a star saved as '1' stays '1'.
	/// </summary>
	public void setStars(int gameMode, int world, int level, string stars) {
		char[] best = getStars(gameMode, world, level).ToCharArray();
		for(int i=0;i<best.Length && i<stars.Length;i++){
			if(stars[i] == '1'){
				best[i] = '1';
			}
		}
		PlayerPrefs.SetString("stars_"+gameMode+"_"+world+"_"+level, new string(best));
		PlayerPrefs.Save();
	}

	/*********************** pet and skins ***********************/

	public int getPetSkin() {
		return PlayerPrefs.GetInt("petSkin", 0);
	}

	public void setPetSkin(int pet) {
		SaveInt("petSkin", pet);
	}

	public int getSkinHead() {
		return PlayerPrefs.GetInt("skinHead", 0);
	}

	public void setSkinHead(int skin) {
		SaveInt("skinHead", skin);
	}

	public int getSkinJacket() {
		return PlayerPrefs.GetInt("skinJacket", 0);
	}

	public void setSkinJacket(int skin) {
		SaveInt("skinJacket", skin);
	}

	public void commonPompierSkinUpdater(SkeletonAnimation anim, int head, int jacket) {
		Skins.All[head].SetHead(anim.skeleton);
		Skins.All[jacket].SetBody(anim.skeleton);
	}

	/*********************** achievements, ads ***********************/

	/// <summary>
	/// Adds steps to the achievement, up to its max_steps, and saves them. Every caller passes
	/// false for the flag, which changes nothing here.
	/// </summary>
	public void setAchievement(int id, int steps, bool flag) {
		AchievInfo a = listAchievs[id];
		a.current_step += steps;
		if(a.current_step > a.max_steps){
			a.current_step = a.max_steps;
		}
		SaveInt("achievement_"+id, a.current_step);
	}

	/// <summary>
	/// True only when InAppManager's "removeads" check has passed. The flag it reads is static, so
	/// the last InAppManager made still answers after its scene is gone.
	/// </summary>
	public bool hideAllPub() {
		InAppManager inApp = InAppManager.Instance;
		return (object)inApp != null && inApp.shouldRemoveAdd();
	}
}
