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
		PluginScript.Instance.track("a");
		PluginScript.Instance.track("b");
		Assert.Equal(new[] { "Core.getDebug", "Adskit.addInterstitialAd", "Analytics.track", "Analytics.track" }, AndroidJNI.Calls);
		GameObject receiver = GameObject.Find("AndroidEventHandler");
		Host.LoadScene("splash");
		Assert.Same(receiver, GameObject.Find("AndroidEventHandler"));
		Assert.Same(receiver, Core.CreateEventHandler());
	}

	[Fact]
	public void EachCallReachesItsJavaMethodAndBannersFollowThePubSwitch()
	{
		Vars();
		PluginScript p = PluginScript.Instance;
		AndroidJNI.Calls.Clear();
		p.GPGSLogout();
		p.showAchievements();
		p.showPub(1);
		p.hidePub();
		Assert.Equal("", p.getK("x") + p.getDK("y"));
		Assert.Equal(new[] { "GameServices.signOut", "GameServices.showAchievements", "Adskit.showAds", "Adskit.hideAds",
			"Adskit.hideAds", "Core.kryp", "Core.dkryp" }, AndroidJNI.Calls);
		AndroidJNI.Calls.Clear();
		p.retrieveInfoInApp();
		Assert.Equal("Inapp.retrieveInfo", AndroidJNI.Calls[0]);
		Assert.Equal(p.listInApp.Length + 1, AndroidJNI.Calls.Count);   // a price asked for each product
		AndroidJNI.Calls.Clear();
		p.pub = false;
		p.showPub(0);
		p.hidePub();
		Assert.Empty(AndroidJNI.Calls);
	}

	[Fact]
	public void EveryPhoneEventIsTakenAndRefundsReachInAppManager()
	{
		new GameObject("InAppManager").AddComponent<InAppManager>();
		PluginScript.Instance.track("start");
		GameObject receiver = GameObject.Find("AndroidEventHandler");
		string log = Logged(() => {
			foreach (string e in new[] { "Zalrivia_onAsk4RateClickYes", "Zalrivia_onAsk4RateClickNeverAgain", "Zalrivia_onAsk4RateClickLater",
				"Zalrivia_AppOfTheDayReady", "GameServices_onSignInFailed", "GameServices_onSignInSucceeded", "Inapp_onBillingSupported",
				"Inapp_onEmptyOrder" })
				receiver.SendMessage(e, "x");
			receiver.SendMessage("GameServices_onStateConflict", "3|v2|AQI=|Aw==");
			receiver.SendMessage("GameServices_onStateLoaded", "0|3|AQI=");
			receiver.SendMessage("GameServices_onAchievementsLoaded", "0");
			receiver.SendMessage("Inapp_onPurchaseRefunded", "com.renrivan.game.fireman.all");
		});
		Assert.Contains("InApp/buyRefunded/com.renrivan.game.fireman.all", log);
		NoErrors();
	}

	[Fact]
	public void MoreGamesShowsTheInterstitialOnlyOnceItHasLoaded()
	{
		Load("SceneMenus");
		AndroidJNI.Calls.Clear();
		Click("ButtonMoreGames");
		Assert.DoesNotContain("Adskit.showInterstitialAd", AndroidJNI.Calls);
		Interstial.NotifyLoaded();
		Click("ButtonMoreGames");
		Assert.Contains("Adskit.showInterstitialAd", AndroidJNI.Calls);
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
		UnityAdsHelper.OnAdFinished = UnityAdsHelper.OnAdFailed = UnityAdsHelper.OnAdSkipped = () => called = true;
		UnityAdsHelper.Initialize();
		Assert.False(UnityAdsHelper.IsSupported);
		Assert.False(UnityAdsHelper.IsReady);
		Assert.False(UnityAdsHelper.Show());
		Assert.False(called);
		Assert.Contains("Core.IsGoogleTV", AndroidJNI.Calls);
		UnityAdsHelper.OnAdFinished = UnityAdsHelper.OnAdFailed = UnityAdsHelper.OnAdSkipped = null;
	}
}
