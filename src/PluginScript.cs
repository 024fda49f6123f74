using AndroidPlugin;

/// <summary>
/// The one door from the game to the phone plugin. Made on first use, which also starts the plugin
/// (with a MyEventHandler for its events) and the interstitial.
/// </summary>
public class PluginScript {

	public class InAppInfo {
		public string id;
		/// <summary>
		/// The store's price text; empty until the store has answered.
		/// </summary>
		public string price = "";

		public InAppInfo(string id) {
			this.id = id;
		}
	}

	// Every in-app product the shop sells (InAppManager.OnInAppBuyOK).
	private static readonly string[] IN_APPS = {
		"extralevel1", "extralevel2", "extralevel3",
		"extraskin1", "extraskin2", "extraskin3", "extraskin4", "extraskin5", "extraskin6",
		"pet1", "pet2", "pet3", "pet4", "pet5", "pet6", "pet7", "pet8",
		"doublemoney", "doublexp", "doublexpmoney", "all",
	};

	private static PluginScript instance = null;
	public static PluginScript Instance {
		get {
			if(instance == null){
				instance = new PluginScript();
			}
			return instance;
		}
	}

	public InAppInfo[] listInApp;
	/// <summary>
	/// False keeps every ad banner from being shown or hidden.
	/// </summary>
	public bool pub = true;

	private PluginScript() {
		listInApp = new InAppInfo[IN_APPS.Length];
		for(int i=0;i<IN_APPS.Length;i++){
			listInApp[i] = new InAppInfo("com.renrivan.game.fireman."+IN_APPS[i]);
		}
		Core.Initialize(new MyEventHandler());
		Interstial.Initialize();
	}

	public void track(string page) {
		Analytics.track(page);
	}

	private bool adsAllowed() {
		return pub && !VarsManager.Instance.hideAllPub();
	}

	public void showPub(int index) {
		if(adsAllowed()){
			Adskit.showAds(index);
		}
	}

	/// <summary>
	/// Hides both banners the menus show (0 and 1).
	/// </summary>
	public void hidePub() {
		if(adsAllowed()){
			Adskit.hideAds(0);
			Adskit.hideAds(1);
		}
	}

	/// <summary>
	/// The bridges hold no promotion call, so there is nothing to show.
	/// </summary>
	public void showPromo() {
	}

	public void showMoreGames() {
		Core.showBrowser("http://m.studio.example/redir.aspx?quid=moregames&os=Android&source=Fireman");
	}

	public void showNews() {
		Core.showBrowser("http://m.studio.example/redir.aspx?quid=news&os=Android&source=Fireman");
	}

	public void GPGSLogin() {
		GameServices.signIn();
	}

	public void GPGSLogout() {
		GameServices.signOut();
	}

	public void showAchievements() {
		GameServices.showAchievements();
	}

	/// <summary>
	/// The bridge shares text only: the url is the one the text already holds.
	/// </summary>
	public void share(string text, string subject, string title, string url) {
		Core.share(text, subject, title);
	}

	public string getK(string s) {
		return Core.kryp(s);
	}

	public string getDK(string s) {
		return Core.dkryp(s);
	}

	public void showBuyFeature(string id, string title, string desc) {
		Inapp.purchase(id);
	}

	/// <summary>
	/// Asks the store for its products, then takes the price it gives for each.
	/// </summary>
	public void retrieveInfoInApp() {
		Inapp.retrieveInfo();
		for(int i=0;i<listInApp.Length;i++){
			listInApp[i].price = Inapp.getPrice(listInApp[i].id) ?? "";
		}
	}

	public void restorePurchases() {
		Inapp.restorePurchases();
	}
}
