/*
 * Drives the plugin façade PluginScript, the interstitial helper Interstial and UnityAdsHelper,
 * and checks each step by the names logged in AndroidJNI.Calls. SceneTest's constructor empties
 * that log and resets the façade instance and the interstitial flags before each test. Phone
 * events are simulated with SendMessage to the "AndroidEventHandler" object, the receiver made
 * along with the façade. The log is shared and ordered, so several tests clear it midway and then
 * assert only on the calls that follow.
 */
using AndroidPlugin;
using UnityEngine;
using Xunit;

// The plugin bridges and the phone's events, the interstitial and the Unity Ads helper.
public class PluginTests : SceneTest
{
	// Through the menus: sign-in reaching the phone and its answer coming back (MenuTests.SignInDialog...), a
	// purchase and the store's refusal (ShopTests.ABuyForMoney...), restore (ShopTests.RestorePurchases...).

	[Fact]
	public void FirstUseStartsThePluginOnceWithAReceiverKeptAcrossScenes()
	{
		// The first track makes the façade, so its two setup calls lead the log; the second track
		// adds no setup again.
		PluginScript.Instance.track("a");
		PluginScript.Instance.track("b");
		Assert.Equal(new[] { "Core.getDebug", "Adskit.addInterstitialAd", "Analytics.track", "Analytics.track" }, AndroidJNI.Calls);
		GameObject receiver = GameObject.Find("AndroidEventHandler");
		// A scene load must neither destroy nor duplicate the receiver, and CreateEventHandler
		// must return that same object.
		Host.LoadScene("splash");
		Assert.Same(receiver, GameObject.Find("AndroidEventHandler"));
		Assert.Same(receiver, Core.CreateEventHandler());
	}

	[Fact]
	public void EachCallReachesItsJavaMethodAndBannersFollowThePubSwitch()
	{
		Vars();
		PluginScript p = PluginScript.Instance;
		// Making the façade logs setup calls; clearing here leaves only the calls below.
		AndroidJNI.Calls.Clear();
		p.GPGSLogout();
		p.showAchievements();
		p.showPub(1);
		p.hidePub();
		Assert.Equal("", p.getK("x") + p.getDK("y"));
		// hideAds is expected twice after showAds, so showPub and hidePub together log three
		// entries here.
		Assert.Equal(new[] { "GameServices.signOut", "GameServices.showAchievements", "Adskit.showAds", "Adskit.hideAds",
			"Adskit.hideAds", "Core.kryp", "Core.dkryp" }, AndroidJNI.Calls);
		AndroidJNI.Calls.Clear();
		p.retrieveInfoInApp();
		Assert.Equal("Inapp.retrieveInfo", AndroidJNI.Calls[0]);
		// One retrieveInfo and then one price request per product, so three products would give
		// four entries.
		Assert.Equal(p.listInApp.Length + 1, AndroidJNI.Calls.Count);   // a price asked for each product
		AndroidJNI.Calls.Clear();
		// With pub off, neither showPub nor hidePub may reach the phone at all.
		p.pub = false;
		p.showPub(0);
		p.hidePub();
		Assert.Empty(AndroidJNI.Calls);
		// Page views, banners and rendered text give back the phone's local references they take.
		p.pub = true;
		// If the count is equal afterwards, every local reference these calls took was released.
		int refs = AndroidJNI.LocalRefs;
		p.track("menu");
		p.showPub(1);
		p.hidePub();
		AndroidPlugin.Font.makeTexture("Play", 20f, 0, 2);
		AndroidPlugin.Font.getLastTextureWidth();
		Assert.Equal(refs, AndroidJNI.LocalRefs);
	}

	[Fact]
	public void RefundsFromThePhoneReachInAppManager()
	{
		// InAppManager has to exist before the event arrives, and track makes the façade and its
		// receiver.
		new GameObject("InAppManager").AddComponent<InAppManager>();
		PluginScript.Instance.track("start");
		// InAppManager's reaction to the refund is written to the console, which Logged captures.
		string log = Logged(() => GameObject.Find("AndroidEventHandler").SendMessage("Inapp_onPurchaseRefunded", "com.renrivan.game.fireman.all"));
		Assert.Contains("InApp/buyRefunded/com.renrivan.game.fireman.all", log);
		NoErrors();
	}

	[Fact]
	public void MoreGamesShowsTheInterstitialOnceBetweenThePhonesLoadedAndClosed()
	{
		Load("SceneMenus");
		GameObject phone = GameObject.Find("AndroidEventHandler");
		// Only the middle click, between Loaded and Closed, may show the ad, hence Assert.Single.
		Click("ButtonMoreGames");
		phone.SendMessage("Adskit_onInterstitialLoaded", "");
		Click("ButtonMoreGames");
		phone.SendMessage("Adskit_onInterstitialClosed", "");
		Click("ButtonMoreGames");
		Assert.Single(AndroidJNI.Calls, "Adskit.showInterstitialAd");
		NoErrors();
	}

	[Fact]
	public void InterstitialDoesNothingBeforeInitializeThenPreloadsUnlessLoaded()
	{
		Vars();
		Interstial.Preload();
		Interstial.NotifyLoaded();
		Interstial.Show();
		Interstial.NotifyClosed();
		Assert.Empty(AndroidJNI.Calls);
		// Initialize logs addInterstitialAd and Preload asks once. After NotifyLoaded the next
		// Preload is skipped, and NotifyClosed asks again, giving the second preload entry.
		Interstial.Initialize();
		Interstial.Preload();
		Interstial.NotifyLoaded();
		Interstial.Preload();   // already loaded
		Interstial.NotifyClosed();   // preloads the next
		Assert.Equal(new[] { "Adskit.addInterstitialAd", "Adskit.preloadInterstitialAd", "Adskit.preloadInterstitialAd" }, AndroidJNI.Calls);
	}

	[Fact]
	public void UnityAdsNotSupportedInitializesNothingAndShowsNothing()
	{
		bool called = false;
		// One flag for all three callbacks, so any of them firing fails the test. They are statics
		// and are set back to null at the end.
		UnityAdsHelper.OnAdFinished = UnityAdsHelper.OnAdFailed = UnityAdsHelper.OnAdSkipped = () => called = true;
		UnityAdsHelper.Initialize();
		Assert.False(UnityAdsHelper.IsSupported);
		Assert.False(UnityAdsHelper.IsReady);
		Assert.False(UnityAdsHelper.Show());
		Assert.False(called);
		// The Core.IsGoogleTV query is still made, even though Unity Ads then reports unsupported.
		Assert.Contains("Core.IsGoogleTV", AndroidJNI.Calls);
		UnityAdsHelper.OnAdFinished = UnityAdsHelper.OnAdFailed = UnityAdsHelper.OnAdSkipped = null;
	}
}
