using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The enemies of a level (ScenePlay3 with level 1-1): the fireman starts at (-400, -150) on the floor (row 10, a wall
/// box on layer 9), the hydrant is at (-300, -150) and the level's own fire at (0, -150). Each test adds the enemy it
/// needs near the fireman as LevelLoader's records do. Drops are GameManager.newGoutte; nothing moves by physics.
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

	/// <summary>A wall box on layer 9 as LevelLoader.rBox makes one, its centre at (x, y).</summary>
	void Wall(float x, float y, float w, float h) {
		GameObject wall = new GameObject("Wall");
		wall.transform.parent = gm.panelGame.transform;
		wall.transform.localPosition = new Vector3(x, y, 0);
		wall.layer = 9;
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
		Assert.Equal(0, Count<Goutte>());
		// Ashes no longer burn.
		P.transform.localPosition = fire.transform.localPosition;
		Run(0.1f);
		Assert.Equal(0, V.GameOverCount);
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
		// A put-out fire takes no more water: the second drop of the frame flies on.
		Assert.Equal(1, Count<Goutte>());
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
		Assert.Equal(kills ? checkpoint.y : here.y, now.y);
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
		Ennemi3 c = (Ennemi3)Add("crawler", 200);
		Drops(c, 9);
		Assert.Equal("walk", Anim(c));
		Drops(c, 1);
		Assert.Equal("walk-eteint", Anim(c));
		Assert.True(c.spriteFleche.gameObject.activeSelf);

		int coins = Count<Coin>(), xp = V.getXp();
		// Falling on it from just above (45 aside, clear of the fire it laid in its cell).
		P.transform.localPosition = c.transform.localPosition + new Vector3(-45, 20, 0);
		P.rigidbody.velocity = new Vector3(0, -1, 0);
		Host.Step(DT);
		Assert.Equal("ecraser", Anim(c));
		Assert.Equal(2f, P.rigidbody.velocity.y);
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
		// Within its burning reach, not low enough to stomp.
		P.transform.localPosition = c.transform.localPosition + new Vector3(-45, 40, 0);
		Run(6.8f);
		Assert.Equal(0, V.GameOverCount);
		Run(0.4f);
		Assert.Equal(1, V.GameOverCount);
		Assert.Equal("walk", Anim(c));
		Assert.False(c.spriteFleche.gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void TheCrawlerLaysOneFirePerCellOfTheGridForNothing() {
		Ennemi3 c = (Ennemi3)Add("crawler", 210);
		Run(0.5f);
		Ennemi1 first = Fires().Single(f => f.transform.localPosition.x < 0 && f.transform.localPosition.x > -400);
		Assert.Equal(new Vector3(-200, -150, 0), first.transform.localPosition);
		Assert.True(first.giveNothing);

		// It walks into the next cell: one more fire there.
		c.transform.localPosition += new Vector3(50, 0, 0);
		Run(0.5f);
		Assert.Equal(3, Fires().Length);
		NoErrors();
	}

	/********************************* bomber (Ennemi4) *********************************/

	[Fact]
	public void TheBomberChasesTheFiremanThenBurstsIntoSevenShotsAfterItsOneSecondFuse() {
		Ennemi4 b = (Ennemi4)Add("bomber", 200);
		Run(0.9f);
		Assert.True(b.rigidbody.velocity.x < 0);
		Assert.Equal(0, Count<Projectile2>());

		int shots = 0;
		for (int i = 0; i < 10 && shots == 0; i++) {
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
		Host.Step(DT);
		Assert.Equal(direction, System.Math.Sign(t.rigidbody.velocity.x));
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
			// It lands and crawls after him.
			s.footCollider.OnTriggerEnter(null);
			Host.Step(DT);
			Assert.Equal("walk", Anim(s));
			Assert.True(s.rigidbody.velocity.x < 0);
		}
		NoErrors();
	}

	/********************************* Boss1 *********************************/

	[Theory]
	[InlineData(0f, 1)]
	[InlineData(100f, 0)]
	public void TheBossLaysAFireOnlyOnTheFloorBelowIt(float height, int fires) {
		Boss1 boss = (Boss1)Add("boss", 600, height);
		// Its feet touch something either way.
		boss.GetComponentInChildren<FootCollider>().OnTriggerEnter(null);
		Run(9f);

		Ennemi1[] laid = Fires().Where(f => f.transform.localPosition.x > 100).ToArray();
		Assert.Equal(fires, laid.Length);
		Assert.All(laid, f => Assert.True(f.giveNothing));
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
