/*
 * Drives the main menu scene through the test host. Each test seeds PlayerPrefs before loading:
 * progression as world*1000+level, star strings and unlocked modes. It then clicks named objects,
 * presses keys or swipes, advances simulated time and checks which panel M reports and what
 * VarsManager holds. Restart destroys the game-state object so the scene rebuilds it from what was
 * saved, which is how persistence is checked. Tests that set DeviceSettings.TV put it back in a
 * finally block so the flag does not leak into later tests, and most tests end by checking that
 * nothing was logged as an error.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu (scene "SceneMenus"): navigation and Back, world select and level cards, starting a level,
/// settings, the harder mode offer and change log, social buttons and sign-in, the logo cheat, KoalaHome, ButtonBar.
/// </summary>
public class MenuTests : SceneTest {
	/// <summary>
	/// A getter rather than a stored field, so after Restart it returns the new instance and not
	/// the destroyed one.
	/// </summary>
	static VarsManager V { get { return VarsManager.Instance; } }

	/// <summary>The menus with this saved progression (world*1000+level).</summary>
	static void Menus(int progression = 1001) {
		// With the formula above, the default 1001 is world 1 level 1, 1005 is world 1 up to level
		// 5, and 2005 is world 2 up to level 5.
		PlayerPrefs.SetInt("progression", progression);
		Load("SceneMenus");
	}

	/// <summary>A key pressed one frame, released the next; the phone's back key acts on release.</summary>
	static void Press(KeyCode key) {
		// The key is held for one 1/30 s frame, and the second step lets the release be processed
		// before the caller asserts anything.
		Host.SetKey(key, true);
		Host.Step(1f / 30);
		Host.SetKey(key, false);
		Host.Step(1f / 30);
	}

	static void Back() { Press(KeyCode.Escape); }

	/// <summary>The card of a level (both 1-based); the cards are named "world - index".</summary>
	static ItemLevel Card(int world, int level) { return Obj(world + " - " + (level - 1)).GetComponent<ItemLevel>(); }

	/// <summary>What the app does when it starts again: a new game state reading the saved values.</summary>
	static void Restart() {
		// DestroyImmediate removes the instance at once rather than at the end of the frame, so no
		// old instance is left for the reload to find.
		Object.DestroyImmediate(V.gameObject);
		Load("SceneMenus");
	}

	/// <summary>
	/// Compares by reference with the panel M records as current, so an equal-looking copy would
	/// not pass.
	/// </summary>
	static void Shows(GameObject panel) { Assert.Same(panel, M.currentPanel); }

	/****************************** navigation, wipe and Back ******************************/

	[Fact]
	public void PlayWipesToWorldSelectAndBackReturnsHome() {
		Menus(1005);
		Shows(M.panelHome);
		Host.Click(Obj("ButtonPlay"));
		// 0.2 s in, the wipe is running but has not yet covered the screen.
		Run(0.2f);
		// The wipe covers the screen first; the panel is swapped only once it is fully covered.
		Shows(M.panelHome);
		Assert.True(M.spriteTransition.activeSelf);
		// By 0.5 s the panel has been swapped under the cover and the home panel is already
		// inactive.
		Run(0.3f);
		Shows(M.panelWorldSelect);
		Assert.False(M.panelHome.activeSelf);
		// By 1.0 s the wipe sprite is gone again.
		Run(0.5f);
		Assert.False(M.spriteTransition.activeSelf);
		// The Back button is checked at once, without running time, so going home from world
		// select shows no wipe delay.
		Click("ButtonBackWorldSelect");
		Shows(M.panelHome);
		NoErrors();
	}

	[Fact]
	public void BackKeyOnHomeAsksToQuitUnlessTheRatePromptTakesIt() {
		Menus();
		// The rate prompt is opened directly to check that Back closes it before any other
		// handling.
		Ask4RateScreen.Instance.panel.SetActive(true);
		Back();
		Assert.False(Ask4RateScreen.Instance.panel.activeSelf);
		Shows(M.panelHome);
		Back();
		Shows(M.panelQuit);
		Click("ButtonNoQuit");
		Shows(M.panelHome);
		// Two Backs in a row open the quit panel and close it again, leaving home shown.
		Back();
		Back();
		Shows(M.panelHome);
		// A third Back opens the quit panel once more; quitting itself only happens through the
		// Yes button.
		Back();
		Assert.False(Host.QuitCalled);
		Click("ButtonYesQuit");
		Assert.True(Host.QuitCalled);
		NoErrors();
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BackFromShopGoesHomeOrBackIntoTheGame(bool fromGame) {
		// The flags a level sets before it opens the shop.
		Vars().goToShop = true;
		// fromGame true makes the shop's Back reload the play scene rather than stay in the menus.
		V.returnToGame = fromGame;
		List<string> loaded = new List<string>();
		// Every scene load is recorded, and the handler is removed again before the asserts so
		// later tests do not append to this list.
		Host.SceneLoaded += loaded.Add;
		Menus();
		Shows(M.panelShop);
		Back();
		Run(1f);
		Host.SceneLoaded -= loaded.Add;
		// The flag is cleared on both paths, so a later visit to the shop does not jump back into
		// the game.
		Assert.False(V.returnToGame);
		if (fromGame) {
			// From a level, Back passes through the loading scene into the play scene, which ends
			// up running.
			Assert.Equal(new[] { "SceneMenus", "SceneLoading", "ScenePlay3" }, loaded);
			Assert.Equal(GameManager.RUNNING, GameManager.Instance.Status);
		} else {
			Assert.Equal("SceneMenus", Host.LoadedScene);
			Shows(M.panelHome);
		}
		NoErrors();
	}

	/****************************** world select and level cards ******************************/

	[Fact]
	public void WorldSelectShowsLocksAndStarsFromProgression() {
		// Each key holds one character per star, 1 filled and 0 empty, for mode, world and level
		// in that order: "101" for world 2 level 3 in mode 1.
		PlayerPrefs.SetString("stars_1_2_3", "101");
		PlayerPrefs.SetString("stars_1_1_2", "100");
		Menus(2005);
		Click("ButtonPlay");
		Shows(M.panelWorldSelect);
		// selectedWorld counts from 0, so progression 2005 selects index 1, the second world.
		Assert.Equal(1, M.selectedWorld);
		Assert.Equal("Desert", M.labelSelectWorldName.text);
		// The first world's page is hidden and the second's shown.
		Assert.False(M.uiGridWorld.transform.GetChild(0).gameObject.activeSelf);
		Assert.True(M.uiGridWorld.transform.GetChild(1).gameObject.activeSelf);
		// World 1 is finished, world 2 open up to level 5, world 3 not reached.
		Assert.False(Card(1, 18).locked);
		Assert.False(Card(2, 5).locked);
		Assert.True(Card(2, 6).locked);
		// A locked card swaps its background for the padlock post-it sprite.
		Assert.Equal("LevelSelector_02_Post-it0", Card(2, 6).background.spriteName);
		Assert.True(Card(3, 1).locked);
		// With "101", the outer stars are filled and the middle one shows the empty-star sprite.
		ItemLevel c = Card(2, 3);
		Assert.Equal(new[] { "PetHead01", "pititeBouBouleB", "PetHead03" },
			new[] { c.spriteStar1.spriteName, c.spriteStar2.spriteName, c.spriteStar3.spriteName });
		// The first three levels of world 1 have one star, shown in the middle.
		c = Card(1, 2);
		Assert.Equal("PetHead01", c.spriteStar2.spriteName);
		Assert.False(c.spriteStar1.gameObject.activeSelf);
		Assert.False(c.spriteStar3.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void BonusLevelsShowOnceTheirObjectIsFoundOrTheWorldIsBought() {
		// Marks world 1's first hidden object as found, which opens bonus level 19 only.
		Vars().setObjetCache(1, 0);
		Menus(1005);
		Click("ButtonPlay");
		Assert.True(Card(1, 19).collider.enabled);
		for (int l = 20; l <= 24; l++) {
			Assert.False(Card(1, l).collider.enabled);
			Assert.False(Card(1, l).background.gameObject.activeSelf);
		}
		// The world's markers: found objects are hidden, the sixth (the world itself) shows.
		Assert.False(M.spritePetCache1.gameObject.activeSelf);
		// Markers 2 and 6 stay visible while their objects are still missing.
		Assert.True(M.spritePetCache2.gameObject.activeSelf);
		Assert.True(M.spritePetCache6.gameObject.activeSelf);

		// Buying these two shop steps opens every bonus card, 19 to 24, and hides the remaining
		// markers.
		V.setObjetShopStep("extralevel1", 1);
		V.setObjetShopStep("extralevel2", 1);
		// Leaving and re-entering world select is what rebuilds the cards from the new state.
		Click("ButtonBackWorldSelect");
		Click("ButtonPlay");
		for (int l = 19; l <= 24; l++) {
			Assert.True(Card(1, l).collider.enabled);
			Assert.True(Card(1, l).spriteStar2.gameObject.activeSelf);
		}
		Assert.False(M.spritePetCache2.gameObject.activeSelf);
		Assert.False(M.spritePetCache6.gameObject.activeSelf);
		// A bought bonus level is open even in a world not reached yet.
		Assert.True(Card(2, 18).locked);
		Assert.False(Card(2, 20).locked);
		NoErrors();
	}

	[Fact]
	public void WorldArrowsAndSwipesStayWithinTheThreeWorlds() {
		Menus(1005);
		Click("ButtonPlay");
		Assert.False(M.buttonWorldLeft.activeSelf);
		Assert.True(M.buttonWorldRight.activeSelf);
		Click("buttonWorldRight");
		Assert.Equal(1, M.selectedWorld);
		Assert.True(M.buttonWorldLeft.activeSelf);
		Click("buttonWorldRight");
		Assert.Equal(2, M.selectedWorld);
		Assert.Equal("Mountain", M.labelSelectWorldName.text);
		Assert.False(M.buttonWorldRight.activeSelf);
		// A swipe to the left past the last world stays on it; one to the right goes back one.
		Swipe(new Vector2(800, 300), new Vector2(600, 300));
		Assert.Equal(2, M.selectedWorld);
		Swipe(new Vector2(600, 300), new Vector2(800, 300));
		Assert.Equal(1, M.selectedWorld);
		Run(1f);
		// The strip eases to the page of the selected world (four screen heights each).
		Assert.InRange(M.draggablePanelWorld.transform.localPosition.x, -720 * 4 - 10, -720 * 4 + 10);
		NoErrors();
	}

	/// <summary>
	/// Only the Began and Ended phases are sent, one frame apart, with no Moved phase in between.
	/// </summary>
	static void Swipe(Vector2 from, Vector2 to) {
		Host.SetTouches(Host.MakeTouch(from, TouchPhase.Began));
		Host.Step(1f / 30);
		Host.SetTouches(Host.MakeTouch(to, TouchPhase.Ended));
		Host.Step(1f / 30);
	}

	/****************************** start a level ******************************/

	[Fact]
	public void OnATvArrowsMoveBetweenLevelCardsAndReturnStartsTheSelectedOne() {
		// The TV flag is static; the finally block resets it even when an assertion fails.
		DeviceSettings.TV = true;
		try {
			Menus(1005);
			Click("ButtonPlay");
			// Right and then Down from the first card lands on level 8.
			Press(KeyCode.RightArrow);
			Press(KeyCode.DownArrow);
			Assert.Same(Card(1, 8).gameObject, UICamera.selectedObject);
			Press(KeyCode.UpArrow);
			// Up and Left undo both moves, so Return starts level 1, which shows the selection
			// began on the first card.
			Press(KeyCode.LeftArrow);
			Press(KeyCode.Return);
			Run(1.5f);
			Assert.Equal("ScenePlay3", Host.LoadedScene);
			Assert.Equal(1, V.levelToLoad);
			NoErrors();
		} finally {
			DeviceSettings.TV = false;
		}
	}

	[Fact]
	public void OnATvTheLevelCardLinksFollowTheBoughtBonusLevelsAndTheWorld() {
		DeviceSettings.TV = true;
		try {
			Menus(1005);
			Click("ButtonPlay");
			// The selection is set directly so the Down key starts from level 14.
			UICamera.selectedObject = Card(1, 14).gameObject;
			Press(KeyCode.DownArrow);   // level 20 is hidden
			Assert.Same(Card(1, 14).gameObject, UICamera.selectedObject);
			V.setObjetShopStep("extralevel1", 1);
			Click("ButtonBackWorldSelect");
			Click("ButtonPlay");
			UICamera.selectedObject = Card(1, 14).gameObject;
			Press(KeyCode.DownArrow);
			Assert.Same(Card(1, 20).gameObject, UICamera.selectedObject);
			// The same page set up for the last world has no world arrow to its right.
			M.uiGridWorld.transform.GetChild(0).GetComponent<ItemWorld>().setItemWorld2(3);
			UICamera.selectedObject = Card(1, 6).gameObject;
			// With no page to its right, Right from level 6 keeps the selection where it is.
			Press(KeyCode.RightArrow);
			Assert.Same(Card(1, 6).gameObject, UICamera.selectedObject);
			NoErrors();
		} finally {
			DeviceSettings.TV = false;
		}
	}

	[Fact]
	public void OnATvAnInactiveNeighbourRightOrUpWithNoActiveBackupKeepsTheSelection() {
		DeviceSettings.TV = true;
		try {
			// These buttons live on bare objects outside the menu scene, so only the key-link
			// logic is tested.
			UIButtonKeysExt a = Button("a"), gone = Button("gone"), backup = Button("backup");
			a.selectOnRight = a.selectOnUp = gone;
			a.selectOnUpBackup = backup;
			// Both the neighbour and its backup are inactive, so neither can take the selection.
			gone.gameObject.SetActive(false);
			backup.gameObject.SetActive(false);
			foreach (KeyCode key in new[] { KeyCode.RightArrow, KeyCode.UpArrow }) {
				UICamera.selectedObject = a.gameObject;
				// The key is delivered straight to the button instead of going through the host's
				// key state.
				UICamera.Notify(a.gameObject, "OnKey", key);
				Assert.Same(a.gameObject, UICamera.selectedObject);
			}
		} finally {
			DeviceSettings.TV = false;
		}
	}

	static UIButtonKeysExt Button(string name) {
		GameObject go = new GameObject(name);
		go.AddComponent<BoxCollider>();
		return go.AddComponent<UIButtonKeysExt>();
	}

	[Fact]
	public void FirstPlayGoesStraightToLevelOne() {
		// The load list shows the first Play on a new save skips world select entirely.
		List<string> loaded = new List<string>();
		Host.SceneLoaded += loaded.Add;
		Menus();
		// The extra 1.5 s covers the wipe, the loading scene and the start of the level.
		Click("ButtonPlay", 1.5f);
		Host.SceneLoaded -= loaded.Add;
		Assert.Equal(new[] { "SceneMenus", "SceneLoading", "ScenePlay3" }, loaded);
		Assert.Equal(1, V.worldToLoad);
		Assert.Equal(1, V.levelToLoad);
		Assert.Equal(GameManager.RUNNING, GameManager.Instance.Status);
		NoErrors();
	}

	[Fact]
	public void LockedCardShowsTheBannerAndUnlockedCardStartsItsLevel() {
		Menus(1005);
		Click("ButtonPlay");
		// "1 - 8" is level 9, past progression 1005, so the click only raises the locked banner
		// and nothing else changes.
		Click("1 - 8", 1f);
		Assert.Equal("SceneMenus", Host.LoadedScene);
		Shows(M.panelWorldSelect);
		Assert.Equal(1, V.levelToLoad);
		Assert.Same(M.panelWorldSelect, M.nextPanel);
		Assert.True(M.mBando.activeSelf);
		Assert.Equal("Padlock", Banner.icon.spriteName);
		Assert.Equal("This level is locked!", Banner.label.text);
		// Stale values are set on purpose: starting level 1 must overwrite world and level and
		// reset the game-over count.
		V.worldToLoad = V.levelToLoad = 7;
		V.GameOverCount = 3;
		Click("1 - 0", 1.5f);
		Assert.Equal("ScenePlay3", Host.LoadedScene);
		Assert.Equal(GameManager.RUNNING, GameManager.Instance.Status);
		Assert.Equal(1, V.worldToLoad);
		Assert.Equal(1, V.levelToLoad);
		Assert.Equal(0, V.GameOverCount);
		NoErrors();
	}

	/****************************** settings ******************************/

	[Fact]
	public void SoundAndMusicTogglesAreSavedAndReadBack() {
		Menus();
		Click("SmallButtonSettings");
		Shows(M.panelSettings);
		Assert.Equal("CheckBox_Checked", M.chkMusic.spriteName);
		Assert.Equal("CheckBox_Checked", M.chkSound.spriteName);
		Click("ButtonMusic");
		Click("ButtonSound");
		Assert.False(AudioPlayerEx.MusicEnabled);
		Assert.False(AudioPlayerEx.SoundEnabled);
		// The default of 1 means a missing key would fail; only a saved 0 passes. The later check
		// for sound uses 0 as its default for the same reason.
		Assert.Equal(0, PlayerPrefs.GetInt("music", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("sound", 1));
		// After Restart the checkboxes are read back from PlayerPrefs, not from the old in-memory
		// state.
		Restart();
		Click("SmallButtonSettings");
		Assert.Equal("CheckBox_Base", M.chkMusic.spriteName);
		Assert.Equal("CheckBox_Base", M.chkSound.spriteName);
		Click("ButtonSound");
		Assert.True(AudioPlayerEx.SoundEnabled);
		Assert.Equal("CheckBox_Checked", M.chkSound.spriteName);
		Assert.Equal(1, PlayerPrefs.GetInt("sound", 0));
		NoErrors();
	}

	[Theory]
	[InlineData(1, "")]
	[InlineData(3, "Hardcore Normal")]
	[InlineData(7, "Hardcore Extreme Normal")]
	public void DifficultyCyclesThroughTheUnlockedModes(int unlocked, string cycle) {
		// The modes are the values 1, 2 and 4; 3 opens Normal and Hardcore, 7 opens all three, and
		// 1 hides the button.
		PlayerPrefs.SetInt("gameModesUnlocked", unlocked);
		Menus();
		Click("SmallButtonSettings");
		GameObject button = Obj("ButtonDifficulty");
		Assert.Equal(unlocked != 1, button.activeSelf);
		Assert.Equal(unlocked != 1, M.lblDifficulty.enabled);
		if (unlocked != 1) {
			Assert.Equal("Difficulty: Normal", M.lblDifficulty.text);
			// The cycle starts after Normal, so with 3 the clicks give Hardcore and then Normal
			// again.
			foreach (string mode in cycle.Split(' ')) {
				Click("ButtonDifficulty", 0.1f);
				Assert.Equal("Difficulty: " + mode, M.lblDifficulty.text);
				// Maps each label to the mode value that the static mode and the saved "gameMode"
				// must both hold.
				int n = mode == "Normal" ? 1 : mode == "Hardcore" ? 2 : 4;
				Assert.Equal(n, VarsManager.GameMode);
				Assert.Equal(n, PlayerPrefs.GetInt("gameMode", 0));
			}
		}
		NoErrors();
	}

	[Fact]
	public void CreditsAndPrivacyOpenFromTheSettingsAndBackClosesCreditsFirst() {
		Menus();
		Click("SmallButtonSettings");
		Click("ButtonCredit");
		Assert.True(M.panelCredit.activeSelf);
		Assert.False(M.panelSettingsElements.activeSelf);
		UILabel credits = Obj("LabelCredits").GetComponent<UILabel>();
		Assert.StartsWith("[FFDC00]STAFF", credits.text);
		// The credits label scrolls up to y 2400.
		Assert.Equal(new Vector3(0, 2400, 0), credits.GetComponent<TweenPosition>().to);
		// Back first closes the credits and brings back the settings elements, staying on
		// settings.
		Back();
		Shows(M.panelSettings);
		Assert.False(M.panelCredit.activeSelf);
		Assert.True(M.panelSettingsElements.activeSelf);
		Click("ButtonPrivacyPolicy");
		Assert.Equal("http://www.studio.example/privacypolicy", Host.LastOpenedUrl);
		// A second Back leaves settings, and 0.5 s covers the wipe home.
		Back();
		Run(0.5f);
		Shows(M.panelHome);
		NoErrors();
	}

	/****************************** harder mode offer and change log ******************************/

	[Fact]
	public void HarderModeOfferUnlocksAndSelectsTheNextModeOrIsDeclined() {
		// The stars are saved only for mode 2, so in mode 1 the card still shows an empty middle
		// star.
		PlayerPrefs.SetString("stars_2_1_1", "100");
		Menus();
		Assert.Equal("pititeBouBouleB", Card(1, 1).spriteStar2.spriteName);
		// The flag is consumed within 0.1 s and raises the offer panel.
		V.tryItHarder = true;
		Run(0.1f);
		Assert.False(V.tryItHarder);
		Shows(M.panelHarder);
		Click("ButtonNoHarder");
		Shows(M.panelHome);
		// Declining leaves Hardcore locked.
		Assert.False(VarsManager.IsGameModeAvailable(2));
		V.tryItHarder = true;
		Run(0.1f);
		Click("ButtonYesHarder");
		Shows(M.panelHome);
		Assert.True(VarsManager.IsGameModeAvailable(2));
		Assert.Equal(2, VarsManager.GameMode);
		Assert.True(M.LogoHardcore.GetComponent<UITexture>().enabled);
		Assert.False(M.LogoExtreme.GetComponent<UITexture>().enabled);
		// The cards now show the stars of the new mode.
		Assert.Equal("PetHead01", Card(1, 1).spriteStar2.spriteName);
		// Once every mode is open the offer is dropped.
		VarsManager.UnlockGameMode(4);
		// With Hardcore and Extreme both unlocked, the flag is cleared but no panel opens.
		V.tryItHarder = true;
		Run(0.1f);
		Assert.False(V.tryItHarder);
		Shows(M.panelHome);
		NoErrors();
	}

	[Fact]
	public void ChangeLogShowsOnceAfterAnUpdateButNotAtFirstUse() {
		Menus();
		// On first use the change log is skipped, but the current version is saved.
		Assert.True(V.firstUse);
		Shows(M.panelHome);
		Assert.Equal(DeviceSettings.AppVersionName, PlayerPrefs.GetString("versionName", ""));
		// An older saved version makes the next start count as an update.
		PlayerPrefs.SetString("versionName", "0.9");
		Restart();
		Shows(M.panelChangeLog);
		// The label must hold the whole file text from the resources folder.
		string text = File.ReadAllText(Path.Combine(Host.ResourcesPath, "ChangeLogs", "android.txt"));
		Assert.Equal(text, Obj("LabelChangeLog").GetComponent<UILabel>().text);
		// The version is saved again as the log shows, so a further restart will not show it.
		Assert.Equal(DeviceSettings.AppVersionName, PlayerPrefs.GetString("versionName", ""));
		Click("SmallButtonNews");
		Assert.Contains("Core.showBrowser", AndroidJNI.Calls);
		Click("ButtonYesChangeLog");
		Shows(M.panelHome);
		// The news button reopens the log on demand, and Back closes it.
		Click("buttonNews");
		Shows(M.panelChangeLog);
		Back();
		Shows(M.panelHome);
		Restart();
		Shows(M.panelHome);
		NoErrors();
	}

	/****************************** social buttons and sign-in ******************************/

	[Theory]
	[InlineData("SmallButtonFacebook", "https://m.facebook.com/000000000000000", 0)]
	[InlineData("SmallButtonShare", "Core.share", 1)]
	[InlineData("ButtonMoreGames", "Core.showBrowser", 2)]
	[InlineData("SmallButtonNewsLetter", "http://m.studio.example/redir.aspx?quid=nl&os=Android&source=Fireman", -1)]
	public void SocialButtonsOpenTheirPageAndGrantTheirAchievement(string button, string opened, int achievement) {
		Menus();
		// Clicking twice checks that the achievement is granted only once; an achievement of -1
		// means this button grants none.
		Click(button);
		Click(button);
		// Web pages are checked against the host's last opened URL; native actions are checked in
		// the recorded JNI calls.
		if (opened.StartsWith("http")) {
			Assert.Equal(opened, Host.LastOpenedUrl);
		} else {
			Assert.Contains(opened, AndroidJNI.Calls);
		}
		for (int i = 0; i < 3; i++) {
			// Granted once however often the button is used.
			Assert.Equal(i == achievement ? 1 : 0, V.listAchievs[i].current_step);
			Assert.Equal(i == achievement ? 1 : 0, PlayerPrefs.GetInt("achievement_" + i, 0));
		}
		Shows(M.panelHome);
		NoErrors();
	}

	[Fact]
	public void SignInDialogAsksThePhoneAndShowsItsAnswer() {
		Menus();
		UISprite achiev = M.buttonAchievGooglePlus.GetComponent<UISprite>();
		Assert.Equal("GooglePlayGame_Off", achiev.spriteName);
		Click("buttonAchievGooglePlus");
		Assert.True(M.panelDialogHome.activeSelf);
		Assert.Equal(TextManager.GetText("res_ask_login_gp"), Obj("LabelDialogHome").GetComponent<UILabel>().text);
		Click("ButtonNoDialogHome");
		Assert.False(M.panelDialogHome.activeSelf);
		Assert.DoesNotContain("GameServices.signIn", AndroidJNI.Calls);

		Click("buttonAchievGooglePlus");
		// The sprite is set to On first, so the asserts show that the phone's reply turns it back
		// to Off.
		achiev.spriteName = "GooglePlayGame_On";
		Click("ButtonYesDialogHome");
		Assert.False(M.panelDialogHome.activeSelf);
		Assert.Contains("GameServices.signIn", AndroidJNI.Calls);
		// The phone answers "not signed in" through the event receiver.
		Assert.Equal("GooglePlayGame_Off", achiev.spriteName);

		// The game services button signs in at once, without the dialog.
		AndroidJNI.Calls.Clear();
		Click("SmallButtonGameService");
		Assert.Contains("GameServices.signIn", AndroidJNI.Calls);
		Assert.False(M.panelDialogHome.activeSelf);
		NoErrors();
	}

	/****************************** logo cheat ******************************/

	static void TapLogo(int taps) {
		// Each tap is followed by 0.1 s of simulated time.
		for (int i = 0; i < taps; i++) {
			Click("LogoFireman", 0.1f);
		}
	}

	[Fact]
	public void LogoTapsSwitchTheModeThenOpenEveryLevel() {
		Menus(1005);
		TapLogo(8);
		// After eight taps the mode is still unchanged 4.5 s later, but has switched by 5.1 s.
		Run(4.5f);
		Assert.Equal(1, VarsManager.GameMode);
		Run(0.6f);
		Assert.Equal(2, VarsManager.GameMode);
		Assert.Equal("Yeah Baby !", Banner.label.text);
		Assert.True(M.LogoHardcore.GetComponent<UITexture>().enabled);
		// The count goes on from 9: three more taps reach 12.
		TapLogo(3);
		Run(5.2f);
		Assert.True(V.masterOfTheKeys);
		Assert.Equal("Easy Baby !", Banner.label.text);
		Assert.Equal(2, VarsManager.GameMode);
		Click("ButtonPlay");
		// Host.Click runs no time, so nextPanel is read before the transition; level 9 opens
		// because every level is now unlocked.
		Host.Click(Obj("1 - 8"));
		Assert.Equal(9, V.levelToLoad);
		Assert.Same(M.panelGame, M.nextPanel);
		NoErrors();
	}

	[Theory]
	[InlineData(2, 4)]
	[InlineData(4, 1)]
	public void LogoCheatCyclesTheModes(int from, int to) {
		Menus();
		// Eight taps move 2 to 4 and 4 back to 1, with the Extreme logo shown only for 4.
		VarsManager.GameMode = from;
		TapLogo(8);
		Run(5.2f);
		Assert.Equal(to, VarsManager.GameMode);
		Assert.Equal(to == 4, M.LogoExtreme.GetComponent<UITexture>().enabled);
		NoErrors();
	}

	[Fact]
	public void LogoCountMissesTheSwitchPastEightAndIsLostByLeavingHome() {
		Menus();
		// Nine taps pass the switch, so even after 6 s the mode stays Normal.
		TapLogo(9);
		Run(6f);
		Assert.Equal(1, VarsManager.GameMode);
		// Twelve taps in all open every level without switching the mode.
		TapLogo(3);
		Run(5.2f);
		Assert.True(V.masterOfTheKeys);
		Assert.Equal(1, VarsManager.GameMode);
		// Restart drops the unlock, showing it is not saved.
		Restart();
		TapLogo(8);
		// Leaving home and coming back resets the count, so these eight taps switch nothing.
		Click("SmallButtonSettings");
		Click("ButtonBackSettings");
		Run(6f);
		Assert.Equal(1, VarsManager.GameMode);
		Assert.False(V.masterOfTheKeys);
		NoErrors();
	}

	/****************************** KoalaHome and ButtonBar ******************************/

	[Fact]
	public void KoalaSlidesDownThenIdles() {
		Menus();
		UIAnchor anchor = Obj("KoalaHome").GetComponent<UIAnchor>();
		Spine.AnimationState state = Obj("KoalaHome").GetComponent<SkeletonAnimation>().state;
		Assert.Equal("down", state.Animation.Name);
		// Just after loading, the koala is near -0.08 and sliding down to its resting -0.3.
		Assert.InRange(anchor.relativeOffset.y, -0.09f, -0.07f);
		Run(3f);
		Assert.Equal(-0.3f, anchor.relativeOffset.y);
		Assert.Equal("idle", state.Animation.Name);
		// Shown again later, it does not slide again.
		state.SetAnimation("down", true);
		// Reopening home must neither replay the slide nor move the anchor.
		Click("SmallButtonSettings");
		Click("ButtonBackSettings");
		Assert.Equal("idle", state.Animation.Name);
		Assert.Equal(-0.3f, anchor.relativeOffset.y);
		NoErrors();
	}

	[Fact]
	public void ButtonBarSpacesTheActiveButtonsEvenly() {
		Menus();
		// The background's x scale sets the bar's width to 600.
		Obj("TextureBackground").transform.localScale = new Vector3(600, 400, 1);
		// Hiding one button leaves five to lay out.
		Obj("SmallButtonAOTD").SetActive(false);
		Vector3 before = Obj("SmallButtonGameService").transform.localPosition;
		// 0.5 s is about 15 frames, too few for the next layout pass.
		Run(0.5f);
		// Laid out again only every 61 frames.
		Assert.Equal(before, Obj("SmallButtonGameService").transform.localPosition);
		Run(1f);
		string[] shown = { "SmallButtonGameService", "SmallButtonFacebook", "SmallButtonShare", "SmallButtonSettings", "SmallButtonNewsLetter" };
		for (int i = 0; i < shown.Length; i++) {
			// Five buttons across 600 leave six gaps of 100, so x runs from -300 + 100 = -200 to
			// 200.
			Assert.Equal(new Vector3(-200 + 100 * i, -130, 0), Obj(shown[i]).transform.localPosition);
		}
		NoErrors();
	}
}
