using System;
using System.Reflection;
using AndroidPlugin;
using UnityEngine;
using Xunit;

// The plugin bridges and the phone's events, the interstitial and the Unity Ads helper.
public class PluginTests : SceneTest, IDisposable
{
	public PluginTests() { Fresh(); }
	public void Dispose() { Fresh(); }

	/// <summary>As a new run: the façade is made again on first use and the interstitial is not initialized.</summary>
	static void Fresh()
	{
		NewRun(typeof(PluginScript), "instance", null);
		NewRun(typeof(Interstial), "isInitialized", false);
		NewRun(typeof(Interstial), "isReady", false);
		AndroidJNI.Calls.Clear();
	}

	[Fact]
	public void MenuSignInAndPurchaseReachThePhoneAndItsAnswersComeBack()
	{
		Load("SceneMenus");
		UISprite sprite = Obj("buttonAchievGooglePlus").GetComponent<UISprite>();
		sprite.spriteName = "GooglePlayGame_On";
		Click("buttonAchievGooglePlus");
		Assert.True(Obj("panelDialogHome").activeSelf);   // not signed in: asks first
		AndroidJNI.Calls.Clear();
		Click("ButtonYesDialogHome");
		Assert.Contains("GameServices.signIn", AndroidJNI.Calls);
		Assert.Equal("GooglePlayGame_Off", sprite.spriteName);   // the phone answered "sign-in failed"
		string log = StartTests.Logged(() => PluginScript.Instance.showBuyFeature("com.renrivan.game.fireman.pet1", "t", "d"));
		Assert.Contains("Inapp.purchase", AndroidJNI.Calls);
		Assert.Contains("InApp/buyNOK/com.renrivan.game.fireman.pet1", log);
		NoErrors();
	}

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
		Assert.NotNull(receiver.GetComponent<PrivateHandler>());
	}

	[Fact]
	public void EachCallReachesItsJavaMethodAndBannersFollowThePubSwitch()
	{
		Vars();
		PluginScript p = PluginScript.Instance;
		AndroidJNI.Calls.Clear();
		p.showMoreGames();
		p.GPGSLogin();
		p.GPGSLogout();
		p.showAchievements();
		p.share("text", "subject", "title", "url");
		p.restorePurchases();
		p.showPub(1);
		p.hidePub();
		Assert.Equal("", p.getK("x") + p.getDK("y"));
		Assert.Equal(new[] { "Core.showBrowser", "GameServices.signIn", "GameServices.signOut", "GameServices.showAchievements",
			"Core.share", "Inapp.restorePurchases", "Adskit.showAds", "Adskit.hideAds", "Adskit.hideAds", "Core.kryp", "Core.dkryp" },
			AndroidJNI.Calls);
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
		string log = StartTests.Logged(() => {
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
		Assert.Contains("Core.showBrowser", AndroidJNI.Calls);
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


	static void Vars() { new GameObject("VarsManager").AddComponent<VarsManager>(); }
}
