/*
 * Plays world 1 levels and checks how pickups and level objects react when Player1 is moved onto
 * them with MoveTo. Most tests write a small level with Fireman and chained R records, save it as
 * level 1-2 and play it; others use the saved 1-1 or a copy of it. Results are read back from
 * GameManager (coins, victim slots), VarsManager (stars, progression, checkpoints) and the objects
 * still present. X and Y give the local position of a grid cell, and tests compare object
 * positions in those units.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Pickups and level objects, touched by Player1 standing on them; the exit and the pointer to the victims.
public class PickupTests : LevelTest
{
	/// <summary>
	/// Level 1-2: the fireman at (2,5) on a floor under row 5, then the records given.
	/// </summary>
	static void PlayWith(LevelFile file)
	{
		// The level is written to disk first, because Play loads it from there.
		file.Save(1, 2);
		Play(1, 2);
	}
	/// <summary>
	/// The box from row 6 to 7 is the floor the fireman stands on, just under row 5.
	/// </summary>
	static LevelFile Fireman() { return new LevelFile().R(Rec.Fireman, 2, 5, M1).Box(0, 6, 40, 7); }

	[Fact]
	public void CoinTouchedAddsToPieceOwned()
	{
		Play(1, 1);
		// Half a second lets the level settle before walking.
		Run(0.5f);
		MoveTo(All<Coin>().Single());

		Assert.Equal(1, Gm.pieceOwned);
		Assert.Empty(All<Coin>());
		NoErrors();
	}

	[Fact]
	public void ThrownCoinWaitsBeforeItCanBeTakenAndLastsFiveSeconds()
	{
		Play(1, 1);
		Vector3 p = P1.transform.position;
		GameManager.newCoin(p.x, p.y, 0, 0, 1);
		// Both thrown coins have a zero velocity, so they stay where they were thrown.
		GameManager.newCoin(p.x + 3, p.y, 0, 0, 1);   // 300 panel units aside
		Run(0.2f);
		// 0.2 s is still inside the wait, so the coin under the fireman is not yet taken.
		Assert.Equal(0, Gm.pieceOwned);
		Run(0.5f);
		Assert.Equal(1, Gm.pieceOwned);
		Assert.Equal(2, All<Coin>().Length);   // the other thrown one and the level's
		Run(5f);
		// By then the second thrown coin has expired; only the level's static coin remains.
		Assert.True(All<Coin>().Single().isStatic);
		Assert.Equal(1, Gm.pieceOwned);
		NoErrors();
	}

	[Fact]
	public void CoinsThrownByABonusFallOntoTheFloorBox()
	{
		Play(1, 1);
		Vector3 p = P1.transform.position;
		// The bomber bonus throws three loose coins.
		GameManager.GiveBonus(p + new Vector3(4, 1, 0), Config.bonuses.bomber, false);   // 400 aside and 100 up
		Coin[] thrown = All<Coin>().Where(c => !c.isStatic).ToArray();
		Assert.Equal(3, thrown.Length);
		Run(3f);
		// Fanned out, and after their bounces resting on the floor (its top at -174.5).
		Assert.True(thrown[0].transform.localPosition.x > thrown[2].transform.localPosition.x + 50);
		Assert.All(thrown, c => Assert.InRange(c.transform.localPosition.y, -165f, -164f));
		NoErrors();
	}

	[Fact]
	public void TankRefillsHalfAndStaysForAFullFireman()
	{
		PlayWith(Fireman().R(Rec.Tank, 6, 5, M1));
		Tank tank = All<Tank>().Single();
		MoveTo(tank);
		// With a full tank of water the fireman leaves the tank where it is.
		Assert.True(tank != null);

		P1.water = 0.2f;
		MoveTo(tank, 1f / 30);
		Assert.True(tank == null);
		// Half a tank is added: 0.2 becomes 0.7.
		Assert.Equal(0.7f, P1.water, 4);
		Assert.Equal(4, All<Goutte>().Length);
		NoErrors();
	}

	[Fact]
	public void HydrantIsTheCheckpointAndSpikesSendBackThere()
	{
		PlayWith(Fireman().R(Rec.Hydrant, 6, 5, M1).R(Rec.Hurt, 10, 5, M1, B(1)));
		Pic spike = All<Pic>().Single();
		Assert.Equal("decor60", spike.GetComponentInChildren<UISprite>().spriteName);
		P1.water = 0.1f;
		// Before any hydrant is touched, the spike sends him back to the start cell and refills
		// him.
		MoveTo(spike);
		Assert.True(At(P1, 2, 5));
		Assert.Equal(1, VarsManager.Instance.GameOverCount);
		Assert.True(P1.IsFullWater());

		P1.water = 0.1f;
		// Touching the hydrant refills the fireman and counts as the checkpoint.
		MoveTo(All<Borne>().Single(), 1f / 30);
		Assert.True(P1.IsFullWater());
		Assert.Equal(10, All<Goutte>().Length);
		Run(0.1f);   // the checkpoint is taken on the next frame, the refill having passed first
		MoveTo(spike);
		// The second spike hit returns him to the hydrant's cell, and the game-over count goes up
		// again.
		Assert.True(At(P1, 6, 5));
		Assert.Equal(2, VarsManager.Instance.GameOverCount);
		NoErrors();
	}

	[Fact]
	public void HiddenObjectIsFoundOnlyOnItAndOnce()
	{
		PlayWith(Fireman().R(Rec.Hidden, 6, 5, M1, S(2)));
		ObjetCache relic = All<ObjetCache>().Single();
		Assert.Equal("objetCache_1_2", relic.sprite.spriteName);
		// Standing 25 units beside the object does not find it.
		MoveTo(X(6) + 25, Y(5));
		Assert.False(VarsManager.Instance.getObjetCache(1, 2));

		MoveTo(relic);
		Assert.True(VarsManager.Instance.getObjetCache(1, 2));
		Assert.True(relic == null);
		Bando bando = Gm.mBando.GetComponent<Bando>();
		Assert.True(bando.gameObject.activeSelf);
		Assert.Equal(TextManager.GetText("res_shop_extralevel1"), bando.label.text);
		// Finding it grants the relic's XP.
		Assert.Equal(Config.BONUS_XP[(int)Config.bonuses.relic], VarsManager.Instance.getXp());

		// On a replay the found object is not created again.
		Play(1, 2);
		Assert.Empty(All<ObjetCache>());
		NoErrors();
	}

	[Fact]
	public void SwitchTouchedMovesThePlatformsOfItsTag()
	{
		PlayWith(Fireman().R(Rec.Switch, 6, 5, M1 | TAG, S(3), B(0))
			.R(Rec.UpDown, 10, 2, M1 | TAG, S(10), S(0), B(1), S(3), B(0))
			.R(Rec.UpDown, 12, 2, M1 | TAG, S(12), S(0), B(1), S(4), B(0)));
		UpDown mine = All<UpDown>().Single(u => u.Ident == 3), other = All<UpDown>().Single(u => u.Ident == 4);
		// Letting the level run first shows the platform's start cell before the switch.
		Run(1.5f);
		Assert.True(At(mine, 10, 2));

		BlocSwitch sw = All<BlocSwitch>().Single();
		MoveTo(sw);
		// Walking off and waiting lets the platform finish its move.
		MoveTo(X(2), Y(5), 1.5f);
		Assert.True(sw.IsON && mine.IsON && other.IsOFF);
		Assert.Equal("switch_on", sw.GetComponentInChildren<UISprite>().spriteName);
		// Only the platform whose ident matches the switch, 3, moves; ident 4 stays put.
		Assert.True(At(mine, 10, 0));
		Assert.True(At(other, 12, 2));
		NoErrors();
	}

	[Fact]
	public void TimedSwitchTurnsBackAndItsPlatformEndsItsTrip()
	{
		PlayWith(Fireman().R(Rec.Switch, 6, 5, M1 | TAG, S(3), B(2), 500)
			.R(Rec.UpDown, 10, 2, M1 | TAG, S(10), S(0), B(1), S(3), B(2)));   // looping, off
		BlocSwitch sw = All<BlocSwitch>().Single();
		UpDown platform = All<UpDown>().Single();
		MoveTo(sw);
		// Within 0.6 s the timed switch is already off again, and so is its platform.
		MoveTo(X(2), Y(5), 0.6f);
		Assert.True(sw.IsOFF && platform.IsOFF);
		Run(3f);
		Assert.True(At(platform, 10, 0));   // the trip under way ended there, and no way back
		NoErrors();
	}

	[Fact]
	public void ASwitchTheLevelLightsStaysLitAndShowsIt()
	{
		PlayWith(Fireman().R(Rec.Switch, 14, 5, M1, B(3), 500));   // on, timed
		BlocSwitch sw = All<BlocSwitch>().Single();
		Run(1f);
		// A switch lit by the level stays on after a second even though it is timed.
		Assert.True(sw.IsON);
		Assert.Equal("switch_on", sw.GetComponentInChildren<UISprite>().spriteName);
		NoErrors();
	}

	[Fact]
	public void ADropLightsASwitchAndAMissFallsOutOfTheZone()
	{
		PlayWith(Fireman().R(Rec.Switch, 14, 5, M1, B(0)));
		BlocSwitch sw = All<BlocSwitch>().Single();
		// A drop spawned one row above the switch lights it and is used up.
		GameManager.newGoutte(X(14), Y(4), 0, 0, 1);
		Run(0.5f);

		Assert.True(sw.IsON);
		Assert.Empty(All<Goutte>());
		// A drop that misses falls out of the zone and goes.
		GameManager.newGoutte(X(12), Y(3), 0, 0, 1);
		Run(2f);
		Assert.Empty(All<Goutte>());
		NoErrors();
	}

	[Fact]
	public void VictimsTakeTheFreeSlotsAndTheExitCountsTheRescuedOnes()
	{
		PlayWith(Fireman().R(Rec.Victim, 6, 5, M1).R(Rec.Victim, 9, 5, M1).R(Rec.Victim, 12, 5, M1).R(Rec.Victim, 15, 5, M1)
			.R(Rec.Exit, 20, 5, M1));
		Victim[] v = All<Victim>().OrderBy(x => x.transform.localPosition.x).ToArray();
		// Four victims but three slots: the first three by x take A, B and C.
		Assert.Equal(new[] { v[0].gameObject, v[1].gameObject, v[2].gameObject }, new[] { Gm.mDudeA, Gm.mDudeB, Gm.mDudeC });

		MoveTo(v[1]);
		MoveTo(v[3]);
		Assert.True(v[1] == null && v[3] == null);
		// Rescuing the second victim empties slot B; the fourth never held a slot.
		Assert.True(Gm.mDudeA == v[0].gameObject && Gm.mDudeB == null && Gm.mDudeC == v[2].gameObject);
		MoveTo(All<Exit>().Single());
		Assert.Equal("010", VarsManager.Instance.getStars(1, 1, 2));
		NoErrors();
	}

	[Fact]
	public void ExitSavesStarsProgressionAndCoinsThenGoesToTheLevelSelector()
	{
		Play(1, 1);
		Run(0.5f);
		MoveTo(All<Coin>().Single());
		MoveTo(All<Victim>().Single());
		MoveTo(All<Exit>().Single(), 1f / 30);

		VarsManager vars = VarsManager.Instance;
		Assert.Equal("100", vars.getStars(1, 1, 1));
		// Finishing level 1 moves progression from 1001 to 1002.
		Assert.Equal(1002, vars.getProgression());
		Assert.Equal(1, vars.getCoins());
		// The flags route the loading scene to the level selector in the menus.
		Assert.True(vars.goToLevelSelector && vars.loadMenu && !vars.loadGame);
		Assert.Equal("SceneLoading", Host.LoadedScene);
		NoErrors();
	}

	[Theory]
	[InlineData(18, 2001)]   // the last level opens the next world
	[InlineData(19, 1001)]   // a bonus level moves nothing
	public void ExitProgressionFollowsTheLevel(int level, int progression)
	{
		// Level 1-1's layout is reused under another level number.
		File.Copy(LevelPath(1, 1), LevelPath(1, level));
		Play(1, level);
		MoveTo(All<Exit>().Single(), 1f / 30);

		Assert.Equal(progression, VarsManager.Instance.getProgression());
		// Nothing is collected, so every star is empty.
		Assert.Equal("000", VarsManager.Instance.getStars(1, 1, level));
		Assert.False(VarsManager.Instance.tryItHarder);   // not the last world
		NoErrors();
	}

	[Fact]
	public void TeleporterSendsOnlyWhenSteppedOn()
	{
		SetStatic(typeof(Teleporter), "lockedUntil", 0f);   // a static, kept from another test's clock
		// Each pad's two values name the other pad's cell.
		PlayWith(Fireman().R(Rec.Teleport, 6, 5, M1, S(14), S(5)).R(Rec.Teleport, 14, 5, M1, S(6), S(5)));
		MoveTo(X(6), Y(5), 1f);
		Assert.True(At(P1, 14, 5));   // and the arrival pad does not send him back

		// Stepping off and back on is what makes the pad send him again.
		MoveTo(X(2), Y(5));
		MoveTo(X(14), Y(5));
		Assert.True(At(P1, 6, 5));
		NoErrors();
	}

	[Fact]
	public void EventBlocShowsATalkyOnlyOnce()
	{
		PlayWith(Fireman().R(Rec.Trigger, 6, 5, M1, S(1), S(0)));
		MoveTo(X(6), Y(5));
		Talky talky = All<Talky>().Single();
		// The talky sits at cell 6's x, 60 above the fireman's own height, at z -900.
		Assert.Equal(new Vector3(X(6), Y(5) + 60, -900), talky.transform.localPosition - new Vector3(0, P1.transform.localPosition.y - Y(5), 0));

		// After 3 s it is gone, and walking back onto the bloc does not show it again.
		Run(3f);
		Assert.Empty(All<Talky>());
		MoveTo(X(2), Y(5));
		MoveTo(X(6), Y(5));
		Assert.Empty(All<Talky>());
		NoErrors();
	}

	[Fact]
	public void PointerShowsTheWayToTheNearestVictimFarAway()
	{
		PlayWith(Fireman().R(Rec.Victim, 30, 5, M1).R(Rec.Victim, 2, 40, M1));
		PointeurDude pointer = All<PointeurDude>().Single();
		// The arrow points at the nearer victim, level to the right.
		Run(3f);
		Assert.Equal("Arrow_pet1", pointer.sprite.spriteName);
		// The angle is brought into -180 to 180, so 0 and 360 both read as 0.
		Assert.Equal(0f, (pointer.sprite.transform.rotation.eulerAngles.z + 180) % 360 - 180, 1);
		Assert.Equal(1f, pointer.sprite.alpha);

		// Within this distance of the victim no arrow is shown.
		MoveTo(X(22), Y(5), 0.2f);   // near: no arrow
		Assert.Equal(0f, pointer.sprite.alpha);
		MoveTo(X(30), Y(5), 0.5f);   // the first rescued: on to the second, down and left
		Assert.Equal("Arrow_pet2", pointer.sprite.spriteName);
		// From cell (30,5) to (2,40) is 28 left and 35 down; with equal cell sizes, atan2 gives
		// -128.66 degrees, read back as 231.34.
		Assert.Equal(360f - 128.66f, pointer.sprite.transform.rotation.eulerAngles.z, 1);
		Assert.True(pointer.sprite.alpha > 0f);
		MoveTo(X(2), Y(40), 1f);   // none left: the arrow fades out
		Assert.Equal(0f, pointer.sprite.alpha);
		NoErrors();
	}
}
