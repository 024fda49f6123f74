using System.Collections.Generic;
using UnityEngine;

namespace AndroidPlugin
{
/// <summary>
/// Sits on the "AndroidEventHandler" object. The phone calls these methods by name with one string
/// (as UnitySendMessage does) and each hands the event to handler. Events with several values get
/// them joined with '|', byte arrays in base64.
/// </summary>
public class PrivateHandler : MonoBehaviour {
	public static EventHandler handler;

	public void Zalrivia_onAsk4RateClickYes(string unused) {
		handler.Zalrivia_onAsk4RateClickYes();
	}

	public void Zalrivia_onAsk4RateClickNeverAgain(string unused) {
		handler.Zalrivia_onAsk4RateClickNeverAgain();
	}

	public void Zalrivia_onAsk4RateClickLater(string unused) {
		handler.Zalrivia_onAsk4RateClickLater();
	}

	public void Zalrivia_AppOfTheDayReady(string key) {
		handler.Zalrivia_AppOfTheDayReady(key);
	}

	public void GameServices_onSignInFailed(string unused) {
		handler.GameServices_onSignInFailed();
	}

	public void GameServices_onSignInSucceeded(string unused) {
		handler.GameServices_onSignInSucceeded();
	}

	// "stateKey|resolvedVersion|localData|serverData"
	public void GameServices_onStateConflict(string msg) {
		string[] p = msg.Split('|');
		handler.GameServices_onStateConflict(int.Parse(p[0]), p[1], System.Convert.FromBase64String(p[2]), System.Convert.FromBase64String(p[3]));
	}

	// "statusCode|stateKey|data"
	public void GameServices_onStateLoaded(string msg) {
		string[] p = msg.Split('|');
		handler.GameServices_onStateLoaded(int.Parse(p[0]), int.Parse(p[1]), System.Convert.FromBase64String(p[2]));
	}

	// "statusCode"; the achievements themselves are not passed.
	public void GameServices_onAchievementsLoaded(string msg) {
		handler.GameServices_onAchievementsLoaded(int.Parse(msg), new List<GameServices.Achievement>());
	}

	public void Inapp_onBillingSupported(string yesNo) {
		handler.Inapp_onBillingSupported(yesNo);
	}

	public void Inapp_onEmptyOrder(string unused) {
		handler.Inapp_onEmptyOrder();
	}

	public void Inapp_onPurchaseOK(string itemId) {
		handler.Inapp_onPurchaseOK(itemId);
	}

	public void Inapp_onPurchaseNOK(string itemId) {
		handler.Inapp_onPurchaseNOK(itemId);
	}

	public void Inapp_onPurchaseRefunded(string itemId) {
		handler.Inapp_onPurchaseRefunded(itemId);
	}
}
}
