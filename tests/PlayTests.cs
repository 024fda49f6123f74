using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Playing a level with the keys: the fireman's run, jump, jetpack and hose, the shop's upgrades, the runner, the exit.
public class PlayTests : LevelTest
{
	/// <summary>Holds the keys down for the seconds given, then lets them go.</summary>
	static void Hold(float seconds, params KeyCode[] keys)
	{
		foreach (KeyCode k in keys) Host.SetKey(k, true);
		Run(seconds);
		foreach (KeyCode k in keys) Host.SetKey(k, false);
		Run(1f / 30);
	}
	static float Y1 { get { return P1.transform.localPosition.y; } }
	static float Highest(float seconds)
	{
		float top = Y1;
		for (float t = 0; t < seconds; t += 1f / 30) {
			Host.Step(1f / 30);
			top = Mathf.Max(top, Y1);
		}
		return top;
	}

	[Fact]
	public void KeysAlonePlayLevel1_1ToItsEnd()
	{
		Play(1, 1);
		Hold(1.2f, KeyCode.RightArrow);   // to the coin
		Assert.Equal(1, Gm.pieceOwned);
		Hold(0.6f, KeyCode.X);            // the fire, four blocks ahead
		Assert.True(All<Fire>().Single().isAshes);
		Assert.True(P1.water < 1f);
		Hold(3f, KeyCode.RightArrow);     // the victim, the fire's coin, the exit

		VarsManager vars = VarsManager.Instance;
		Assert.Equal("100", vars.getStars(1, 1, 1));
		Assert.Equal(1002, vars.getProgression());
		Assert.Equal(2, vars.getCoins());
		Assert.NotEqual("ScenePlay3", Host.LoadedScene);
		Assert.Equal(0, vars.GameOverCount);
		NoErrors();
	}

	[Fact]
	public void AJumpOnlyFromTheGroundAndNoJetpackOrDropsWithAnEmptyReservoir()
	{
		Play(1, 1);
		Run(0.2f);
		float ground = Y1;
		P1.water = 0;
		Host.SetKey(KeyCode.UpArrow, true);
		float top = Highest(0.5f);
		// Pressed again in the air: no second jump, and no jetpack without water.
		Host.SetKey(KeyCode.UpArrow, false);
		Host.Step(1f / 30);
		Host.SetKey(KeyCode.UpArrow, true);
		Host.Step(1f / 30);
		Assert.True(P1.rigidbody.velocity.y < 0);
		top = Mathf.Max(top, Highest(0.5f));
		Assert.InRange(top - ground, 40f, 120f);
		Host.SetKey(KeyCode.UpArrow, false);
		Run(0.1f);
		Hold(0.5f, KeyCode.X);
		Assert.Empty(All<Goutte>());

		// With water, up held in the air is the jetpack: higher than the jump, using water.
		P1.refill();
		Host.SetKey(KeyCode.W, true);
		Assert.True(Highest(1f) > top + 50);
		Host.SetKey(KeyCode.W, false);
		Assert.True(P1.water < 1f);
		NoErrors();
	}

	[Fact]
	public void EachUpgradeStepThrowsFurtherCarriesMoreWaterAndGivesASpareHitAndHeWearsHisOutfit()
	{
		float[] reach = new float[2], used = new float[2];
		for (int step = 0; step < 2; step++) {
			foreach (string id in new[] { "upgrade_canon", "upgrade_jetpack", "upgrade_life" }) {
				PlayerPrefs.SetInt("shop_" + id, step * 3);
			}
			PlayerPrefs.SetInt("skinHead", 2);
			Play(1, 1);
			Run(0.2f);
			Hold(0.2f, KeyCode.LeftArrow);   // back to the wall, facing the level
			Host.SetKey(KeyCode.RightArrow, true);
			Host.Step(1f / 30);
			Host.SetKey(KeyCode.RightArrow, false);
			float x = P1.transform.localPosition.x;
			Host.SetKey(KeyCode.X, true);
			Run(0.2f);
			reach[step] = All<Goutte>().Max(g => g.transform.localPosition.x) - x;
			Run(0.3f);
			Host.SetKey(KeyCode.X, false);
			used[step] = 1f - P1.water;
		}
		Assert.True(reach[1] > reach[0] * 1.5f);
		Assert.True(used[1] < used[0] * 0.5f);
		Spine.Skeleton skeleton = P1.mAnim.GetComponent<SkeletonAnimation>().skeleton;
		Assert.Equal("Fireman_Face2", skeleton.attachments["Fireman_Face"]);
		Assert.Equal("Fireman_Jetpack3", skeleton.attachments["Fireman_Jetpack"]);

		// Three spare hits: each costs one and he stays, safe for a moment; then he dies.
		Vector3 here = P1.transform.localPosition;
		for (int hit = 0; hit < 3; hit++) {
			P1.laMort();
			P1.laMort();   // safe
			Assert.Equal(here.x, P1.transform.localPosition.x);
			Run(2.1f);
		}
		Assert.Equal(0, VarsManager.Instance.GameOverCount);
		P1.laMort();
		Assert.Equal(1, VarsManager.Instance.GameOverCount);
		NoErrors();
	}

	[Fact]
	public void OnATvTheRemoteRunsHim()
	{
		DeviceSettings.TV = true;
		try {
			Play(1, 1);
			Run(0.2f);
			float x = P1.transform.localPosition.x;
			Host.SetAxis("Horizontal", 1f);
			Run(0.5f);
			Host.SetAxis("Horizontal", 0f);
			Assert.True(P1.transform.localPosition.x > x + 50);
			NoErrors();
		} finally {
			DeviceSettings.TV = false;
		}
	}

	[Fact]
	public void TheRunnerTurnsAtAWallBurnsOnTouchAndTenDropsPutItOut()
	{
		new LevelFile().R(Rec.Fireman, 2, 5, M1).R(Rec.Runner, 10, 5, M1).Box(0, 6, 20, 7).Box(6, 3, 7, 6).Save(1, 2);
		Play(1, 2);
		Ennemi2 runner = All<Ennemi2>().Single();
		Run(2.5f);
		Assert.True(runner.transform.localPosition.x > X(7));   // ran left, turned at the wall
		Assert.True(runner.rigidbody.velocity.x > 0);

		P1.transform.localPosition = runner.transform.localPosition;
		Run(0.1f);
		Assert.Equal(1, VarsManager.Instance.GameOverCount);

		int coins = All<Coin>().Length;
		for (int i = 0; i < 10; i++) {
			Assert.True(runner != null);
			Vector3 p = runner.transform.localPosition;
			GameManager.newGoutte(p.x, p.y, 0.1f, 0f, 1f);
			Host.Step(1f / 30);
		}
		Assert.True(runner == null);
		Assert.DoesNotContain(runner, GameManager.ennemies);
		Assert.Equal(coins + Config.BONUS_COINS[(int)Config.bonuses.runner], All<Coin>().Length);
		NoErrors();
	}

	[Fact]
	public void TheLastLevelOfTheLastWorldOffersTheHarderMode()
	{
		File.Copy(LevelPath(1, 1), LevelPath(3, 18));
		Play(3, 18);
		Hold(6f, KeyCode.RightArrow, KeyCode.X);
		Assert.Equal(4001, VarsManager.Instance.getProgression());
		Run(5f);
		Assert.Equal("SceneMenus", Host.LoadedScene);
		Assert.True(MenusManager.Instance.panelHarder.activeSelf);
		NoErrors();
	}
}
