using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The enemies of a level (ScenePlay3 with level 1-1): the fireman starts at (-400, -150) on the floor (row 10, a wall
/// box on layer 9), the hydrant is at (-300, -150) and the level's own fire at (0, -150). Each test adds the enemy it
/// needs near the fireman as LevelLoader's records do. Drops are GameManager.newGoutte; the bodies move by the
/// engine's physics step.
/// </summary>
public class EnemyTests : SceneTest
{
	const float DT = 1f / 30;
	readonly GameManager gm;

	public EnemyTests() { Load("ScenePlay3", 0.2f); gm = GameManager.Instance; }

	Pompier P { get { return gm.Player1; } }
	static VarsManager V { get { return VarsManager.Instance; } }

	/// <summary>An enemy dx, dy from the fireman, placed as LevelLoader's record (or add_) does, then activated as the end of the load does.</summary>
	BaseEntity Add(string kind, float dx, float dy = 0, int tag = 0) {
		Vector3 p = P.transform.localPosition + new Vector3(dx, dy, 0);
		if (kind == "bubble") return LevelLoader.add_BubbleBlast(p, tag);
		if (kind == "boss") return LevelLoader.add_Boss1(p, tag);
		GameObject go = kind == "fire" ? Fire.create().gameObject : (GameObject)Object.Instantiate(
			kind == "runner" ? gm.prefabEnnemi2 : kind == "crawler" ? gm.prefabEnnemi3 : kind == "bomber" ? gm.prefabEnnemi4
			: kind == "thrower" ? gm.prefabEnnemi5 : gm.prefabEnnemi6);
		go.transform.parent = gm.panelGame.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(p.x, p.y, -1);
		BaseEntity e = go.GetComponent<BaseEntity>();
		if (e is Ennemi2) ((Ennemi2)e).setEnnemi(go.transform.localPosition);
		if (e is Ennemi3) ((Ennemi3)e).setEnnemi(Vector3.zero, 2);
		if (e is Ennemi4) ((Ennemi4)e).setEnnemi(go.transform.localPosition);
		if (e is Ennemi5) ((Ennemi5)e).setEnnemi(go.transform.localPosition);
		if (e is Ennemi6) ((Ennemi6)e).setEnnemi(go.transform.localPosition);
		GameManager.AddEnnemie(e);
		e.OnActivate();
		return e;
	}

	/// <summary>n drops of water fall on the enemy in one frame.</summary>
	static void Drops(BaseEntity e, int n) {
		Vector3 p = e.transform.localPosition;
		for (int i = 0; i < n; i++) {
			GameManager.newGoutte(p.x, p.y, 0.1f, 0f, 1f);
		}
		Host.Step(DT);
	}

	/// <summary>A wall box on layer 9 (or another) as LevelLoader.rBox makes one, its centre at (x, y).</summary>
	void Wall(float x, float y, float w, float h, int layer = 9) {
		GameObject wall = new GameObject("Wall");
		wall.transform.parent = gm.panelGame.transform;
		wall.transform.localScale = Vector3.one;
		wall.transform.localPosition = new Vector3(x, y, 0);
		wall.layer = layer;
		wall.AddComponent<BoxCollider>().size = new Vector3(w, h, 200);
	}

	/// <summary>The fireman walks onto the hydrant (his new checkpoint), then back to his start; returns the checkpoint.</summary>
	Vector3 Checkpoint() {
		Vector3 start = P.transform.localPosition;
		Vector3 borne = All<Borne>()[0].transform.localPosition;
		P.transform.localPosition = borne;
		Run(0.1f);
		P.transform.localPosition = start;
		return borne;
	}

	/// <summary>Runs the frames; returns the lowest and highest x and y that the component's object took.</summary>
	static Bounds Track(Component c, float seconds) {
		Vector3 min = c.transform.localPosition, max = min;
		for (float t = 0; t < seconds && c != null; t += DT) {
			Host.Step(DT);
			if (c != null) {
				min = Vector3.Min(min, c.transform.localPosition);
				max = Vector3.Max(max, c.transform.localPosition);
			}
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}

	static int Count<T>() where T : Component { return All<T>().Length; }
	static string Anim(Component c) { return c.GetComponentInChildren<SkeletonAnimation>().state.Animation.Name; }
	static Ennemi1[] Fires() { return GameManager.ennemies.OfType<Ennemi1>().ToArray(); }

	/********************************* fire (Ennemi1, Fire) *********************************/

	[Fact]
	public void ADropShotFromTheFiremanPutsOutTheLevelsFireForItsCoinAndXp() {
		Ennemi1 fire = Fires().Single();
		int coins = Count<Coin>(), xp = V.getXp();
		Vector3 p = P.transform.localPosition;
		// 400 to the right in 15 frames, the arc back down to the fire's height.
		GameManager.newGoutte(p.x, p.y, 8f, 2.6f, 1f);
		Run(0.6f);

		Assert.True(fire.GetComponent<Fire>().isAshes);
		Assert.Equal(coins + 1, Count<Coin>());
		Assert.Equal(xp + 1, V.getXp());
		Assert.DoesNotContain(fire, GameManager.ennemies);
		Assert.DoesNotContain(fire, GameManager.activeEnnemies);
		// Ashes no longer burn; the drop trickled down out of the zone.
		P.transform.localPosition = fire.transform.localPosition;
		Run(0.1f);
		Assert.Equal(0, V.GameOverCount);
		Assert.Equal(0, Count<Goutte>());
		NoErrors();
	}

	[Fact]
	public void OneDropPerFireAndAFireLaidForNothingGivesNothing() {
		Ennemi1 fire = (Ennemi1)Add("fire", 200);
		fire.giveNothing = true;
		Host.Step(DT);
		int coins = Count<Coin>(), xp = V.getXp();
		Drops(fire, 2);
		Assert.True(fire.GetComponent<Fire>().isAshes);
		Assert.Equal(coins, Count<Coin>());
		Assert.Equal(xp, V.getXp());
		// A put-out fire takes no more water: the first drop trickles down, the second flies on.
		Assert.Equal(1, All<Goutte>().Count(g => g.hit));
		Assert.Equal(1, All<Goutte>().Count(g => !g.hit));
		NoErrors();
	}

	/********************************* touching kills *********************************/

	[Theory]
	[InlineData("fire", true)]
	[InlineData("crawler", true)]
	[InlineData("bomber", true)]
	[InlineData("thrower", true)]
	[InlineData("spider", true)]
	[InlineData("boss", true)]
	[InlineData("bubble", false)]
	public void TouchingAnEnemySendsTheFiremanBackToHisCheckpoint(string kind, bool kills) {
		Vector3 checkpoint = Checkpoint();
		Vector3 here = P.transform.localPosition;
		Add(kind, 30);
		Run(0.1f);

		Assert.Equal(kills ? 1 : 0, V.GameOverCount);
		Vector3 now = P.transform.localPosition;
		Assert.Equal(kills ? checkpoint.x : here.x, now.x);
		Assert.InRange(now.y - (kills ? checkpoint.y : here.y), 0f, 1f);   // resting on the floor
		NoErrors();
	}

	/********************************* zone *********************************/

	[Fact]
	public void OnlyEnemiesInsideTheZoneAroundTheFiremanAreActive() {
		BaseEntity near = Add("runner", 100), far = Add("runner", 0, 700);
		Host.Step(DT);
		Assert.Contains(near, GameManager.activeEnnemies);
		Assert.DoesNotContain(far, GameManager.activeEnnemies);

		// The camera follows him up: the other one wakes, the first sleeps.
		P.transform.localPosition += new Vector3(0, 700, 0);
		Host.Step(DT);
		Assert.Contains(far, GameManager.activeEnnemies);
		Assert.DoesNotContain(near, GameManager.activeEnnemies);
		Assert.Contains(near, GameManager.ennemies);
		NoErrors();
	}

	/********************************* hit points *********************************/

	[Theory]
	[InlineData("bomber", 20, 3, 5, "bomberExtinguish")]
	[InlineData("thrower", 10, 3, 5, "throwerExtinguish")]
	[InlineData("spider", 10, 3, 5, "spiderExtinguish")]
	[InlineData("boss", 501, 10, 50, null)]
	public void AnEnemyDiesAtItsLastDropForItsCoinsXpAndCounter(string kind, int hits, int coins, int xp, string counter) {
		BaseEntity e = Add(kind, 300);
		Host.Step(DT);
		int coins0 = Count<Coin>(), xp0 = V.getXp();
		Drops(e, hits - 1);
		Assert.True(e != null);
		Assert.Equal(coins0, Count<Coin>());

		Drops(e, 1);
		Assert.True(e == null);
		Assert.Equal(coins0 + coins, Count<Coin>());
		Assert.Equal(xp0 + xp, V.getXp());
		if (counter != null) {
			Assert.Equal(1, (int)typeof(GameManager).GetField(counter).GetValue(gm));
		}
		NoErrors();
	}

	/********************************* crawler (Ennemi3) *********************************/

	[Fact]
	public void TenDropsPutOutTheCrawlerAndAStompKillsItForItsBonus() {
		Ennemi3 c = (Ennemi3)Add("crawler", 500);   // clear of the level's coin
		Drops(c, 9);
		Assert.Equal("walk", Anim(c));
		Drops(c, 1);
		Assert.Equal("walk-eteint", Anim(c));
		Assert.True(c.spriteFleche.gameObject.activeSelf);

		int coins = Count<Coin>(), xp = V.getXp();
		// He drops on it from above, ahead of it (clear of the fire it laid in its cell), and bounces off.
		P.transform.localPosition = c.transform.localPosition + new Vector3(50, 60, 0);
		Bounds jump = Track(P, 0.4f);
		Assert.Equal("ecraser", Anim(c));
		Assert.True(jump.max.y > jump.min.y + 10 && P.transform.localPosition.y > jump.min.y);
		Run(1.1f);

		Assert.True(c == null);
		Assert.Equal(1, gm.slimeExtinguish);
		Assert.Equal(coins + 2, Count<Coin>());
		Assert.Equal(xp + 5, V.getXp());
		Assert.Equal(0, V.GameOverCount);
		NoErrors();
	}

	[Fact]
	public void APutOutCrawlerLeftAloneRelightsAfterSevenSecondsAndBurnsAgain() {
		Ennemi3 c = (Ennemi3)Add("crawler", 200);
		Drops(c, 10);
		Run(5.9f);
		Assert.Equal("walk-eteint", Anim(c));
		Run(1.3f);
		Assert.Equal("walk", Anim(c));
		Assert.False(c.spriteFleche.gameObject.activeSelf);
		P.transform.localPosition = c.transform.localPosition + new Vector3(-40, 0, 0);
		Run(0.1f);
		Assert.Equal(1, V.GameOverCount);
		NoErrors();
	}

	[Fact]
	public void TheCrawlerWalksBetweenItsBoundsLayingOneFirePerCellForNothing() {
		// From x -190, two blocks to the right and back.
		Ennemi3 c = (Ennemi3)Add("crawler", 210);
		Bounds walk = Track(c, 5f);
		Assert.InRange(walk.min.x, -195f, -185f);
		Assert.InRange(walk.max.x, -92f, -80f);
		Assert.True(c.transform.localPosition.x < walk.max.x);   // on its way back

		float[] cells = Fires().Where(f => f.transform.localPosition.x < 0).Select(f => f.transform.localPosition.x).OrderBy(x => x).ToArray();
		Assert.Equal(new[] { -200f, -150f, -100f }, cells);
		Assert.All(Fires().Where(f => f.transform.localPosition.x < 0), f => Assert.True(f.giveNothing && f.transform.localPosition.y == -150));
		NoErrors();
	}

	/********************************* bomber (Ennemi4) *********************************/

	[Fact]
	public void TheBomberChasesTheFiremanThenBurstsIntoSevenShotsAfterItsOneSecondFuse() {
		Ennemi4 b = (Ennemi4)Add("bomber", 300);
		Bounds chase = Track(b, 0.6f);
		Assert.True(chase.min.x < P.transform.localPosition.x + 270);
		Assert.Equal(0, Count<Projectile2>());

		int shots = 0;
		for (int i = 0; i < 60 && shots == 0; i++) {
			Host.Step(DT);
			shots = Count<Projectile2>();
		}
		Assert.Equal(7, shots);
		Host.Step(DT);
		Assert.True(b == null);
		NoErrors();
	}

	/********************************* thrower (Ennemi5) *********************************/

	[Fact]
	public void TheThrowerLobsAShotThatBurnsTheFiremanBackToHisCheckpoint() {
		Vector3 checkpoint = Checkpoint();
		Add("thrower", 200);
		Host.Step(DT);
		Projectile2 shot = All<Projectile2>()[0];
		// GameManager.newProjectile at 135 degrees (towards him, on the left), 470 a second.
		Assert.Equal(470f * Mathf.Cos(135 * Mathf.Deg2Rad), shot.vel.x, 2);
		Run(0.8f);

		Assert.Equal(1, V.GameOverCount);
		Assert.Equal(checkpoint.x, P.transform.localPosition.x);
		NoErrors();
	}

	[Theory]
	[InlineData(150f, 1)]   // too close: backs away
	[InlineData(350f, -1)]  // 310 to 400: comes closer
	[InlineData(500f, 0)]   // beyond 400: holds
	public void TheThrowerKeepsItsDistance(float distance, int direction) {
		Ennemi5 t = (Ennemi5)Add("thrower", distance);
		float x = t.transform.localPosition.x;
		Run(0.3f);
		Assert.Equal(direction, System.Math.Sign(System.Math.Round(t.transform.localPosition.x - x)));
		NoErrors();
	}

	/********************************* spider (Ennemi6) *********************************/

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheSpiderHangsFromTheCeilingAndDropsOnTheFiremanOnlyInClearSight(bool wallBetween) {
		Vector3 p = P.transform.localPosition;
		Wall(p.x + 50, p.y + 300, 200, 50);
		if (wallBetween) {
			Wall(p.x + 50, p.y + 100, 200, 20);
		}
		Ennemi6 s = (Ennemi6)Add("spider", 50, 200);
		// OnActivate found the ceiling: it hangs on a thread reaching 20 under it.
		Assert.False(s.rigidbody.useGravity);
		Assert.Equal(300 - 20 - 200, s.spriteString.transform.localScale.y, 3);
		Run(0.5f);

		Assert.Equal(!wallBetween, s.rigidbody.useGravity);
		Assert.Equal(wallBetween ? "walk" : "fall", Anim(s));
		if (!wallBetween) {
			// It drops down to the floor onto him, crawling his way.
			Bounds drop = Track(s, 1f);
			Assert.True(drop.min.y < P.transform.localPosition.y && s.transform.localPosition.x < drop.max.x);
			Assert.True(V.GameOverCount > 0);
		}
		NoErrors();
	}

	[Fact]
	public void TheSpiderChasesForItsMinimumTimeThenOnlyWhileTheFiremanIsNear() {
		Ennemi6 s = (Ennemi6)Add("spider", 350, 50);   // no ceiling: it drops to the floor at x -50, 350 from him
		Assert.True(Track(s, 1.2f).min.x < -60);          // landed far from him, it still crawls his way a while
		// He walks along 150 ahead of it, left past its patrol of 100 around x -50; then he is far away.
		for (int i = 0; i < 300 && s.transform.localPosition.x > -160; i++) {
			P.transform.localPosition = new Vector3(s.transform.localPosition.x - 150, P.transform.localPosition.y, -1);
			Host.Step(DT);
		}
		P.transform.localPosition = new Vector3(-450, P.transform.localPosition.y, -1);
		Bounds back = Track(s, 4f);   // what is left of its minimum time (under 3 s), then its patrol
		Assert.True(s.transform.localPosition.x > back.min.x + 10);   // it gave up and turned back
		NoErrors();
	}

	/********************************* Boss1 *********************************/

	[Fact]
	public void TheBossWalksToTheFiremanJumpingUpAStepAndLaysFiresOnTheFloor() {
		Vector3 p = P.transform.localPosition;
		Wall(p.x + 450, p.y - 15, 40, 20);   // a step on the floor
		Boss1 boss = (Boss1)Add("boss", 600);
		Bounds walk = Track(boss, 9f);
		Assert.True(boss.transform.localPosition.x < p.x + 400);   // past the step
		Assert.True(walk.max.y > walk.min.y + 15);

		Ennemi1[] laid = Fires().Where(f => f.giveNothing).ToArray();
		Assert.NotEmpty(laid);
		NoErrors();
	}

	[Fact]
	public void TheBossLaysNoFireOnABlockThatIsNoFloor() {
		Vector3 p = P.transform.localPosition;
		Wall(p.x + 700, p.y + 100, 1000, 20, 8);   // a switch block (layer 8) high above the floor
		Boss1 boss = (Boss1)Add("boss", 600, 160);
		Run(9f);
		Assert.True(boss.GetComponentInChildren<FootCollider>().isTouch);
		Assert.DoesNotContain(Fires(), f => f.giveNothing);
		NoErrors();
	}

	[Fact]
	public void TheBossKillIsSavedButABurstBubbleCountsOnlyForThisRun() {
		Add("boss", 300, 0, 9901).Die();
		Add("bubble", 300, 100, 9902).Die();
		Host.Step(DT);
		Assert.True(VarsManager.getSecret(9901));
		Assert.True(VarsManager.getSecret(9902));

		// What the next launch reads from the saved file.
		PlayerPrefs.ClearCache();
		Assert.Equal(1, PlayerPrefs.GetInt("secret_9901", 0));
		Assert.Equal(0, PlayerPrefs.GetInt("secret_9902", 0));
		NoErrors();
	}

	/********************************* BubbleBlast *********************************/

	[Fact]
	public void TheBubbleSwellsUnderWaterAndBurstsPuttingOutTheFiresAround() {
		BubbleBlast bubble = (BubbleBlast)Add("bubble", 200);
		Ennemi1 levelFire = Fires().Single();
		Ennemi1 farFire = (Ennemi1)Add("fire", 200 + 760);
		BaseEntity runner = Add("runner", 250);
		Host.Step(DT);
		int coins = Count<Coin>(), xp = V.getXp();

		Drops(bubble, 50);
		Assert.Equal(1.15f, bubble.transform.localScale.x, 3);
		Drops(bubble, 49);
		Assert.True(bubble != null);
		Drops(bubble, 1);

		Assert.True(bubble == null);
		Assert.Equal(4, Host.FindAll().Count(g => g.name == "BBB"));
		Assert.True(levelFire.GetComponent<Fire>().isAshes);
		Assert.False(farFire.GetComponent<Fire>().isAshes);
		Assert.True(runner != null);
		// Its 3 coins and 10 xp, and the put-out fire's own.
		Assert.Equal(coins + 3 + 1, Count<Coin>());
		Assert.Equal(xp + 10 + 1, V.getXp());
		NoErrors();
	}
}
