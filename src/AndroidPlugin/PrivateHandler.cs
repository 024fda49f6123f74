using UnityEngine;

namespace AndroidPlugin
{
/// <summary>
/// Sits on the "AndroidEventHandler" object. The phone calls these methods by name with one string
/// (as UnitySendMessage does): sign-in and purchases go to handler, the interstitial's state to
/// Interstial. Only the events the game acts on have a receiver here.
/// </summary>
public class PrivateHandler : MonoBehaviour {
	public static EventHandler handler;

	public void GameServices_onSignInFailed(string unused) {
		handler.GameServices_onSignInFailed();
	}

	public void GameServices_onSignInSucceeded(string unused) {
		handler.GameServices_onSignInSucceeded();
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

	public void Adskit_onInterstitialLoaded(string unused) {
		Interstial.NotifyLoaded();
	}

	public void Adskit_onInterstitialClosed(string unused) {
		Interstial.NotifyClosed();
	}
}
}
