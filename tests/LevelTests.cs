using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Record types of a level file, by their type byte (LevelLoader's TYPE_ constants).
/// </summary>
public enum Rec { Tile, UpDown, Hydrant, Coin, Bomber, Crawler, Fireman, Flammer, Runner, Spider, Thrower, Victim, Exit,
	Hurt, Teleport, Trigger, Pet, Hidden, BubbleBlast, Boss1, Switch, Tank }

/// <summary>
/// A level file as LevelLoader reads it: a count and the records (type, col, row, flag, then the type's own fields,
/// written as given: byte, short or int), then a count and the wall boxes.
/// </summary>
public class LevelFile
{
	readonly MemoryStream records = new MemoryStream(), boxes = new MemoryStream();
	int nRecords, nBoxes;

	public LevelFile R(Rec type, int col, int row, int flag, params object[] fields)
	{
		BinaryWriter w = new BinaryWriter(records);
		w.Write((byte)type);
		Write(w, (short)col, (short)row, (byte)flag);
		Write(w, fields);
		nRecords++;
		return this;
	}

	public LevelFile Box(int xmin, int ymin, int xmax, int ymax)
	{
		Write(new BinaryWriter(boxes), (short)xmin, (short)ymin, (short)xmax, (short)ymax);
		nBoxes++;
		return this;
	}

	static void Write(BinaryWriter w, params object[] fields)
	{
		foreach (object f in fields) {
			if (f is byte) w.Write((byte)f); else if (f is short) w.Write((short)f); else w.Write((int)f);
		}
	}

	public void Save(int world, int level)
	{
		using (BinaryWriter w = new BinaryWriter(File.Create(LevelTest.LevelPath(world, level)))) {
			w.Write(nRecords);
			w.Write(records.ToArray());
			w.Write(nBoxes);
			w.Write(boxes.ToArray());
		}
	}
}

/// <summary>
/// The level scene on a Resources folder of its own: the game's Resources copied, where tests write level files.
/// </summary>
public abstract class LevelTest : SceneTest, IDisposable
{
	/// <summary>Game-mode bits of a record flag (bits 4 to 6); TAG marks the optional tag field.</summary>
	protected const int M1 = 0x10, M2 = 0x20, M4 = 0x40, TAG = 0x80;
	readonly string dir = Path.Combine(Path.GetTempPath(), "levels-" + Guid.NewGuid().ToString("N"));

	protected LevelTest()
	{
		string from = Path.Combine(AppContext.BaseDirectory, "Resources");
		foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories)) {
			string to = Path.Combine(dir, Path.GetRelativePath(from, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		Host.ResourcesPath = dir;
	}

	public void Dispose() { Directory.Delete(dir, true); }

	public static string LevelPath(int world, int level) { return Path.Combine(Host.ResourcesPath, "Levels", "level_" + world + "_" + level.ToString("00") + ".bytes"); }
	protected static short S(int v) { return (short)v; }
	protected static byte B(int v) { return (byte)v; }
	protected static float X(int col) { return LevelLoader.scaleX(col); }
	protected static float Y(int row) { return LevelLoader.scaleY(row); }
	protected static GameManager Gm { get { return GameManager.Instance; } }
	protected static Pompier P1 { get { return GameManager.Instance.Player1; } }
	/// <summary>On the cell, within the unit that a body resting on a floor box may stand above it.</summary>
	protected static bool At(Component c, int col, int row) { return Math.Abs(c.transform.localPosition.x - X(col)) < 1 && Math.Abs(c.transform.localPosition.y - Y(row)) < 1; }

	/// <summary>
	/// Loads the level scene for world/level; its first frame (GameManager.Start) reads the level file.
	/// </summary>
	protected static GameManager Play(int world, int level, Action<VarsManager> before = null)
	{
		Host.LoadScene("ScenePlay3");
		VarsManager.Instance.worldToLoad = world;
		VarsManager.Instance.levelToLoad = level;
		if (before != null) before(VarsManager.Instance);
		Host.Step(1f / 30);
		return GameManager.Instance;
	}

	/// <summary>
	/// Puts Player1 on the cell, as if he walked there, and lets the frames run.
	/// </summary>
	protected static void MoveTo(float x, float y, float seconds = 0.1f)
	{
		P1.transform.localPosition = new Vector3(x, y, P1.transform.localPosition.z);
		Run(seconds);
	}
	protected static void MoveTo(Component c, float seconds = 0.1f) { MoveTo(c.transform.localPosition.x, c.transform.localPosition.y, seconds); }
}

// Level load: LevelLoader through GameManager.Start, every record type, the game-mode filter, secrets, two players.
public class LevelTests : LevelTest
{
	[Fact]
	public void Level1_1BuildsEveryObjectOfItsFile()
	{
		Play(1, 1);

		Assert.Equal(GameManager.RUNNING, Gm.Status);
		Assert.Equal(26, All<Decor>().Length);
		Assert.True(At(P1, 2, 9));
		Assert.Equal(new[] { P1 }, GameManager.pompiers.ToArray());
		Assert.True(At(All<Borne>().Single(), 4, 9));
		Coin coin = All<Coin>().Single();
		Assert.True(At(coin, 7, 9) && coin.isStatic);
		Ennemi1 fire = All<Ennemi1>().Single();
		Assert.True(At(fire, 10, 9));
		Assert.Equal(new BaseEntity[] { fire }, GameManager.ennemies.ToArray());
		Assert.True(At(All<Victim>().Single(), 13, 9));
		Assert.Same(All<Victim>()[0].gameObject, Gm.mDudeA);
		Assert.True(At(All<Exit>().Single(), 17, 9));
		GameObject[] walls = Host.FindAll().Where(g => g.name == "Wall").ToArray();
		Assert.Equal(3, walls.Length);
		Assert.All(walls, w => Assert.Equal(9, w.layer));
		// The floor box, cells (0,10) to (20,11): 1000 by 50, anchored on its top-left cell.
		BoxCollider floor = walls[0].GetComponent<BoxCollider>();
		Assert.True(At(floor, 0, 10));
		Assert.Equal(new Vector3(475, 0, 0), floor.center);
		Assert.Equal(new Vector3(1001, 51, 200), floor.size);
		Run(1);
		NoErrors();
	}

	[Fact]
	public void EveryRecordTypeIsBuiltWithItsOptionalFields()
	{
		new LevelFile()
			.R(Rec.Tile, 1, 1, M1 | 0x0F, B(3), S(90), B(3), S(10), S(20))   // angle, flip both, x and y offsets
			.R(Rec.UpDown, 2, 2, M1 | TAG, S(2), S(5), B(1), S(7), B(1))
			.R(Rec.Hydrant, 3, 3, M1).R(Rec.Coin, 4, 3, M1).R(Rec.Bomber, 5, 3, M1).R(Rec.Crawler, 6, 3, M1, S(2))
			.R(Rec.Fireman, 7, 3, M1).R(Rec.Flammer, 8, 3, M1).R(Rec.Runner, 9, 3, M1).R(Rec.Spider, 10, 3, M1)
			.R(Rec.Thrower, 11, 3, M1).R(Rec.Victim, 12, 3, M1).R(Rec.Exit, 13, 3, M1).R(Rec.Hurt, 14, 3, M1, B(1))
			.R(Rec.Teleport, 15, 3, M1, S(1), S(1)).R(Rec.Trigger, 16, 3, M1, S(4), S(0)).R(Rec.Pet, 17, 3, M1)
			.R(Rec.Hidden, 18, 3, M1, S(3)).R(Rec.BubbleBlast, 19, 3, M1 | TAG, S(11)).R(Rec.Boss1, 20, 3, M1 | TAG, S(12))
			.R(Rec.Switch, 21, 3, M1 | TAG, S(7), B(2), 1500)   // looping: the time in ms follows
			.R(Rec.Tank, 22, 3, M1)
			.Box(0, 10, 3, 12)
			.Save(1, 2);
		Host.LoadScene("ScenePlay3");
		VarsManager.Instance.levelToLoad = 2;
		new GameObject("BG").transform.parent = Gm.panelGame.transform;
		new GameObject("stale").transform.parent = Gm.panelGame.transform;
		Host.Step(1f / 30);

		Assert.Contains(Host.FindAll(), g => g.name == "BG");
		Assert.DoesNotContain(Host.FindAll(), g => g.name == "stale");
		Decor tile = All<Decor>().Single(d => d.GetType() == typeof(Decor));
		Assert.Equal(new Vector2(X(1) + 10, Y(1) - 20), (Vector2)tile.transform.localPosition);
		Assert.True(tile.transform.localRotation * Vector3.right == Vector3.up);   // flipped both ways, turned 90
		Assert.Equal("decor2", tile.GetComponentInChildren<UISprite>().spriteName);
		UpDown upDown = All<UpDown>().Single();
		// Enabled: it set off from its cell toward row 5 on the first frame.
		Vector3 u = upDown.transform.localPosition;
		Assert.True(u.x == X(2) && u.y < Y(2) && u.y > Y(3) && upDown.IsON && upDown.Ident == 7);
		Assert.Contains(upDown, GameManager.platforms);
		Type[] types = { typeof(Borne), typeof(Coin), typeof(Ennemi4), typeof(Ennemi3), typeof(Pompier), typeof(Ennemi1),
			typeof(Ennemi2), typeof(Ennemi6), typeof(Ennemi5), typeof(Victim), typeof(Exit), typeof(Pic), typeof(Teleporter),
			typeof(EventBloc), typeof(Truc), typeof(ObjetCache), typeof(BubbleBlast), typeof(Boss1), typeof(BlocSwitch), typeof(Tank) };
		// In its column and near its row: the bodies among them have had a physics step (the boss a jump).
		for (int i = 0; i < types.Length; i++) {
			Assert.True(Host.FindAll().Count(g => g.GetComponent(types[i]) != null && Math.Abs(g.transform.localPosition.x - X(3 + i)) < 25
				&& Math.Abs(g.transform.localPosition.y - Y(3)) < 50) == 1, types[i].Name);
		}
		Assert.Equal(8, GameManager.ennemies.Select(e => e.GetType()).Distinct().Count());   // (the boss adds fires of its own)
		Assert.Equal(4, All<EventBloc>()[0].eventID);
		Assert.Equal(3, All<ObjetCache>()[0].idObjet);
		Assert.Same(All<Truc>()[0].gameObject, Gm.mTruc);
		Assert.Equal(11, All<BubbleBlast>()[0].TagID);
		Assert.Equal(12, All<Boss1>()[0].TagID);
		BlocSwitch sw = All<BlocSwitch>().Single();
		Assert.True(sw.Ident == 7 && sw.timeToLive == 1.5f && !sw.IsON);
		Assert.Equal(new[] { sw }, GameManager.switches.ToArray());
		Assert.Equal(2, GameManager.switchables.Count);
		// The box, read last, comes out right only when every record before it was read whole.
		BoxCollider wall = Host.FindAll().Single(g => g.name == "Wall").GetComponent<BoxCollider>();
		Assert.True(At(wall, 0, 10) && wall.size == new Vector3(151, 101, 200));
		NoErrors();
	}

	[Fact]
	public void RecordsOfAnotherModeAreSkippedYetReadWhole()
	{
		// Each skipped record (mode 1 only) carries every optional field it can; a mode-2 coin follows each one.
		const int OPTS = 0x0F;   // angle, flip, x and y offsets
		object[][] skipped = {
			new object[] { Rec.Tile, OPTS, B(1), S(45), B(1), S(5), S(5) }, new object[] { Rec.Hurt, OPTS, B(1), S(45), B(2), S(5), S(5) },
			new object[] { Rec.UpDown, OPTS | TAG, S(3), S(3), B(1), S(45), B(1), S(5), S(5), S(9), B(3) },
			new object[] { Rec.Switch, OPTS | TAG, S(45), B(1), S(5), S(5), S(9), B(3), 2000 },   // looping: its time follows
			new object[] { Rec.Crawler, 0, S(3) }, new object[] { Rec.Teleport, 0, S(3), S(3) }, new object[] { Rec.Trigger, 0, S(1), S(1) },
			new object[] { Rec.Hidden, 0, S(1) }, new object[] { Rec.BubbleBlast, TAG, S(9) }, new object[] { Rec.Boss1, TAG, S(9) },
			new object[] { Rec.Fireman, 0 }, new object[] { Rec.Victim, 0 } };
		LevelFile file = new LevelFile().R(Rec.Fireman, 1, 1, M2);
		for (int i = 0; i < skipped.Length; i++) {
			file.R((Rec)skipped[i][0], i, 2, M1 | (int)skipped[i][1], skipped[i].Skip(2).ToArray()).R(Rec.Coin, i, 5, M2 | M4);
		}
		file.R(Rec.Tile, 0, 7, M2, B(1)).Save(1, 2);
		Play(1, 2, v => VarsManager.GameMode = 2);

		Assert.Equal(Enumerable.Range(0, skipped.Length).Select(i => new Vector2(X(i), Y(5))),
			All<Coin>().Select(c => new Vector2(c.transform.localPosition.x, (float)Math.Round(c.transform.localPosition.y))).OrderBy(p => p.x));
		Assert.True(At(P1, 1, 1));
		Assert.Single(GameManager.pompiers);
		Decor tile = All<Decor>().Single();
		// Skipped tiles and spikes still count for the depth: the kept tile is the third.
		Assert.Equal(-0.03f, tile.transform.localPosition.z, 4);
		Assert.Empty(GameManager.ennemies);
		Assert.Empty(GameManager.switchables);
		Assert.Null(Gm.mDudeA);
		Assert.Empty(All<Teleporter>().Concat<Component>(All<EventBloc>()).Concat(All<ObjetCache>()));
		NoErrors();
	}

	[Fact]
	public void SavedSecretsAndAnOwnedPetAreNotPlacedAgain()
	{
		VarsManager.setSecret(9801, false, true);   // the run's secrets are a static: tags no other test uses
		VarsManager.setSecret(9802, false, false);
		new LevelFile().R(Rec.Fireman, 1, 1, M1)
			.R(Rec.BubbleBlast, 2, 1, M1 | TAG, S(9801)).R(Rec.BubbleBlast, 3, 1, M1 | TAG, S(9802))
			.R(Rec.Boss1, 4, 1, M1 | TAG, S(9801)).R(Rec.Boss1, 5, 1, M1 | TAG, S(9802))
			.R(Rec.Pet, 6, 1, M1).R(Rec.Coin, 7, 1, M1).Save(1, 2);
		Play(1, 2, v => v.setPetSkin(2));

		Assert.True(At(All<BubbleBlast>().Single(), 3, 1));
		Assert.True(At(All<Boss1>().Single(), 5, 1));
		Assert.Empty(All<Truc>());
		Assert.Null(Gm.mTruc);
		Assert.True(At(All<Coin>().Single(), 7, 1));
		NoErrors();
	}

	[Fact]
	public void TwoPlayersGetASecondFiremanOnTheFirst()
	{
		Play(1, 1, v => v.twoPlayer = true);

		Assert.Equal(2, GameManager.pompiers.Count);
		Assert.Same(GameManager.pompiers[0], P1);
		Pompier second = GameManager.pompiers[1];
		Assert.Equal(1, second.playerIndex);
		Assert.Equal(P1.transform.localPosition, second.transform.localPosition);
		Assert.Same(Gm.panelGame.transform, second.transform.parent);
		NoErrors();
	}

	[Fact]
	public void MissingLevelGoesBackToTheMenu()
	{
		Play(1, 42);

		Assert.Equal(GameManager.ENDED, Gm.Status);
		Assert.True(VarsManager.Instance.loadMenu);
		Assert.Equal("SceneLoading", Host.LoadedScene);
		Run(1);
		Assert.Equal("SceneMenus", Host.LoadedScene);
		NoErrors();
	}
}
