/*
 * Checks that VarsManager keeps the game state in PlayerPrefs across simulated restarts, and how
 * the stored "removeads" value decides hideAllPub. Each instance points Host.PersistentDataPath at
 * its own temporary folder. Restart sets that folder again after Host.Reset, so the next
 * VarsManager reads the file the last one saved. Restart also empties VarsManager's private static
 * secrets dictionary through reflection, so only values written to storage survive. Dispose resets
 * the host and deletes the folder.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game state saved in PlayerPrefs (VarsManager) across restarts, and the "removeads" check that
// decides hideAllPub.
public class SaveDataTests : SceneTest, IDisposable
{
	// Our own folder: Host.Reset deletes only a folder it made itself, so this one outlives a restart.
	readonly string folder = Path.Combine(Path.GetTempPath(), "savedata-" + Guid.NewGuid().ToString("N"));

	/// <summary>
	/// Runs after SceneTest's constructor has reset the host, so the folder holds for the whole
	/// test.
	/// </summary>
	public SaveDataTests()
	{
		Host.PersistentDataPath = folder;
	}

	public void Dispose()
	{
		// The host is reset first; the folder is then removed here because Host.Reset leaves
		// folders it did not make.
		Host.Reset();
		if (Directory.Exists(folder)) Directory.Delete(folder, true);
	}

	/// <summary>Quits and starts again: only the saved file is left, and the run's secrets are gone.</summary>
	VarsManager Restart()
	{
		// Order matters: the reset drops scenes and objects, Register brings the scenes back, and
		// the path is set before Vars makes the VarsManager that reads the saved file.
		Host.Reset();
		Scenes.Register();
		Host.PersistentDataPath = folder;
		((IDictionary)typeof(VarsManager).GetField("secrets", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		return Vars();
	}

	[Fact]
	public void FirstUseStartsFromTheDefaultsAndEveryValueSurvivesARestart()
	{
		VarsManager v = Vars();
		Assert.True(v.firstUse);
		Assert.Equal(0, v.getCoins());
		Assert.Equal(1001, v.getProgression());
		Assert.Equal("000", v.getStars(1, 1, 1));
		Assert.Equal(0, v.rang);
		Assert.Equal(1, VarsManager.GameMode);
		// 120 in, 20 out: 100 is what must come back after the restart.
		v.addCoins(120);
		v.removeCoins(20);
		v.addXp(300);
		Assert.Equal(2, v.rang);   // 100 + 200: the third rank starts here
		v.setProgression(2003);
		v.setObjetShopStep("upgrade_canon", 2);
		v.setObjetCache(3, 4);
		v.setStars(2, 1, 5, "101");
		v.setPetSkin(4);
		v.setSkinHead(5);
		v.setSkinJacket(6);
		v.setAchievement(0, 1, false);

		v = Restart();
		Assert.False(v.firstUse);
		Assert.Equal(100, v.getCoins());
		Assert.Equal(300, v.getXp());
		Assert.Equal(2, v.rang);
		Assert.Equal(2003, v.getProgression());
		Assert.Equal(2, v.getObjetShopStep("upgrade_canon"));
		Assert.True(v.getObjetCache(3, 4));
		// Only the pair that was set, (3, 4), is found; its neighbour (3, 3) stays unset.
		Assert.False(v.getObjetCache(3, 3));
		Assert.Equal("101", v.getStars(2, 1, 5));
		Assert.Equal(4, v.getPetSkin());
		Assert.Equal(5, v.getSkinHead());
		Assert.Equal(6, v.getSkinJacket());
		Assert.Equal(1, v.listAchievs[0].current_step);
		NoErrors();
	}

	[Fact]
	public void HarderModesUnlockInOrderAndOnlyAnUnlockedModeIsTakenBackAtStart()
	{
		Vars();
		Assert.True(VarsManager.IsGameModeAvailable(1));
		Assert.False(VarsManager.HasOtherGameMode());
		Assert.Equal(2, VarsManager.HasHarderMode());
		// Unlocking mode 4 out of order makes another mode exist, but mode 2 is still the one
		// offered.
		VarsManager.UnlockGameMode(4);
		Assert.True(VarsManager.HasOtherGameMode());
		Assert.Equal(2, VarsManager.HasHarderMode());   // 2 is still offered first
		// Mode 2 is chosen while still locked, so the restart falls back to mode 1; once unlocked,
		// it is kept.
		VarsManager.GameMode = 2;
		Restart();
		Assert.Equal(1, VarsManager.GameMode);
		VarsManager.UnlockGameMode(2);
		VarsManager.GameMode = 2;
		Restart();
		Assert.Equal(2, VarsManager.GameMode);
	}

	[Fact]
	public void StarsAreMergedPerModeAndProgressionKeepsTheFurthest()
	{
		VarsManager v = Vars();
		v.setStars(1, 1, 1, "100");
		// Stars merge per position: "100", then "010", then "000" give "110". A star once set
		// stays, and mode 2's stars are untouched.
		v.setStars(1, 1, 1, "010");
		v.setStars(1, 1, 1, "000");
		Assert.Equal("110", v.getStars(1, 1, 1));
		Assert.Equal("000", v.getStars(2, 1, 1));
		v.setProgression(2003);
		// The lower 1005 is ignored after 2003, while the higher 3001 replaces it.
		v.setProgression(1005);
		Assert.Equal(2003, v.getProgression());
		v.setProgression(3001);
		Assert.Equal(3001, v.getProgression());
	}

	[Fact]
	public void SavedSecretsOutliveARestartAndUnsavedOnesOnlyTheRun()
	{
		Vars();
		// As the asserts show, the second argument chooses saving and the third is the value. 7 is
		// saved as true; 8 is true for this run only.
		VarsManager.setSecret(7, true, true);
		VarsManager.setSecret(8, false, true);
		Assert.True(VarsManager.getSecret(8));
		VarsManager.setSecret(7, false, false);   // this run only
		Assert.False(VarsManager.getSecret(7));
		Restart();
		Assert.True(VarsManager.getSecret(7));
		Assert.False(VarsManager.getSecret(8));
	}

	/********************************* the "removeads" check *********************************/

	[Theory]
	[InlineData(null)]
	[InlineData("0001")]   // anything stored: the phone decodes nothing
	public void AdsStayWhateverIsStoredAndARefundClearsTheStoredValue(string stored)
	{
		// The null case stores nothing; otherwise "l" is written and saved before the menus load.
		if (stored != null) {
			PlayerPrefs.SetString("l", stored);
			PlayerPrefs.Save();
		}
		Load("SceneMenus");
		Assert.False(VarsManager.Instance.hideAllPub());
		// Core.dkryp is asked only when a value was stored.
		Assert.Equal(stored != null, AndroidJNI.Calls.Contains("Core.dkryp"));   // the phone refuses
		InAppManager.Instance.RefundedAndroidInApp();
		// The refund leaves "l" as an empty string rather than removing it; a removed key would
		// return the "none" default.
		Assert.Equal("", PlayerPrefs.GetString("l", "none"));
		Assert.False(VarsManager.Instance.hideAllPub());
		NoErrors();
	}
}
