/// <summary>
/// The game's answers to the plugin's events: sign-in goes to the menu's Google Play button,
/// purchases to InAppManager. The other events have no handler in the game.
/// </summary>
public class MyEventHandler : AndroidPlugin.EventHandler {

	// Remote keys left, up, right, down, X, W, Escape, read by InputNearby.
	public static bool[] keyStates = new bool[7];
	public static bool[] keyLast = new bool[7];

	public override void Zalrivia_onAsk4RateClickYes() {
	}

	public override void Zalrivia_onAsk4RateClickNeverAgain() {
	}

	public override void Zalrivia_onAsk4RateClickLater() {
	}

	public override void Zalrivia_AppOfTheDayReady(string key) {
	}

	public override void GameServices_onSignInFailed() {
		if(MenusManager.Instance != null){
			MenusManager.Instance.switchButtonGameServicesAndroid();
		}
	}

	public override void GameServices_onSignInSucceeded() {
		if(MenusManager.Instance != null){
			MenusManager.Instance.switchButtonGameServicesAndroidToLogged();
		}
	}

	public override void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData) {
	}

	public override void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data) {
	}

	public override void GameServices_onAchievementsLoaded(int statusCode, System.Collections.Generic.List<AndroidPlugin.GameServices.Achievement> data) {
	}

	public override void Inapp_onBillingSupported(string yesNo) {
	}

	public override void Inapp_onEmptyOrder() {
	}

	public override void Inapp_onPurchaseOK(string itemId) {
		if(InAppManager.Instance != null){
			InAppManager.Instance.OnInAppBuyOK(itemId);
		}
	}

	public override void Inapp_onPurchaseNOK(string itemId) {
		if(InAppManager.Instance != null){
			InAppManager.Instance.OnInAppBuyNOK(itemId);
		}
	}

	public override void Inapp_onPurchaseRefunded(string itemId) {
		if(InAppManager.Instance != null){
			InAppManager.Instance.OnInAppBuyRefunded(itemId);
		}
	}
}
