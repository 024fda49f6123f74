/*
 * Drives the start-up scenes through Host: the splash scene and its launch counter, the intro
 * scene that fetches the pre-home game list, caches it and its icons under the persistent data
 * folder and opens the menu on Play, and the loading scene. A local HttpListener answers both the
 * list requests and the icon downloads. Each test points Host.WebHost at that listener, or at a
 * port where nothing listens, before loading a scene. The HTTP traffic runs in real time while
 * frames are stepped by hand, so the tests poll with Until and Settle rather than wait a fixed
 * time. Dispose closes any listener a test opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// Splash and launch count; the pre-home list from the server or its cache, icons and Play; the loading scene.
public class StartTests : SceneTest, IDisposable
{
	/// <summary>
	/// File name of the cached list under Host.PersistentDataPath; WriteCache backdates it to set
	/// how old the list looks.
	/// </summary>
	const string CACHE = "mmusiaprehomejsoncache";
	const string ITEM_A = "{\"appid\":\"7\",\"name\":\"Game A\",\"pname\":\"com.a\",\"url\":\"market://a\",\"iconurl\":\"http://icons.example/a.png\"}";
	const string ITEM_B = "{\"appid\":\"8\",\"name\":\"Game B\",\"pname\":\"com.b\",\"url\":\"market://b\",\"iconurl\":\"http://icons.example/b.png\"}";
	/// <summary>
	/// A well-formed list holding only ITEM_A, so Item(1) stays null whenever this list is shown.
	/// </summary>
	static readonly string GAMES = List(ITEM_A);
	Server server;

	/// <summary>
	/// Tests without a server leave the field null; closing the listener also ends its Serve loop.
	/// </summary>
	public void Dispose() { if (server != null) server.Dispose(); }

	[Theory]
	[InlineData(0, "SceneMenus")]
	[InlineData(1, "intro")]
	public void SplashFadesThenOpensTheMenuOnFirstLaunchAndTheIntroLaterAndCountsTheLaunch(int launches, string next)
	{
		NoServer();
		// An unset count reads as 0, which leads to the menu; a count of 1 leads to the intro.
		if (launches > 0) PlayerPrefs.SetInt("MMUSIA_PreHomeCount", launches);
		Load("splash", 0.5f);
		// The count is raised while the splash runs, before the next scene opens.
		Assert.Equal(launches + 1, PlayerPrefs.GetInt("MMUSIA_PreHomeCount", 0));
		// Half a second in, the logo alpha is near 0.5, so the fade is under way but not finished.
		Assert.InRange(Obj("logoTexture").GetComponent<UITexture>().alpha, 0.4f, 0.6f);
		Assert.Equal("splash", Host.LoadedScene);
		Run(3f);
		Assert.Equal(next, Host.LoadedScene);
		Assert.Null(GameObject.Find("MagmaLoading"));   // gone after its fade-out, the next scene stays
		Assert.NotNull(GameObject.Find(next == "intro" ? "MagmaIntroScreen" : "MenusManager"));
		NoErrors();
	}

	[Fact]
	public void IntroShowsTheServerListCachesListAndIconAndPlayOpensTheMenu()
	{
		byte[] icon = Png();
		// Icon URLs end in .png and get the 8x8 PNG; every other path, the list request included,
		// gets GAMES.
		server = new Server(p => p.EndsWith(".png") ? icon : Encoding.UTF8.GetBytes(GAMES));
		Host.LoadScene("intro");
		// The icon arrives after the list and in real time, so the wait covers both.
		Until(() => Item(0) != null && Item(0).texture.mainTexture != null);
		Assert.Equal("Game A", Item(0).label.text);
		Assert.Equal("market://a", Item(0).urlClick);
		Assert.Equal(8, Item(0).texture.mainTexture.width);
		Assert.Null(Item(1));
		// Each request is recorded as path?body, so the text after the question mark is the
		// request body, not a query string.
		Assert.Contains("/api/mmusiaph.ashx?di=host-device&lng=en&pn=com.renrivan.game.fireman&os=android", server.Requests);
		Assert.Equal(GAMES, File.ReadAllText(Path.Combine(Host.PersistentDataPath, CACHE)));
		Assert.Equal(icon, File.ReadAllBytes(Path.Combine(Host.PersistentDataPath, "imgcache", "httpiconsexampleapng")));
		Run(4f);
		Assert.Equal("intro", Host.LoadedScene);   // the menu waits for Play
		Assert.Equal("100%", Obj("labelProgress").GetComponent<UILabel>().text);
		// No item was clicked before Play, so the report says NOTClickedItem.
		string log = Logged(() => Click("ButtonPlay"));
		Assert.Equal("SceneMenus", Host.LoadedScene);
		Assert.Contains("IntroScreen/PlayButton/NOTClickedItem", log);
		NoErrors();
	}

	[Fact]
	public void GzipListItemClickOpensTheStoreAndReportsItThenBackKeyPlays()
	{
		// With gzip set, the list comes back compressed under a Content-Encoding header; icon
		// requests get null, hence error 500.
		server = new Server(p => p.EndsWith(".ashx") ? Encoding.UTF8.GetBytes(GAMES) : null, true);
		Host.LoadScene("intro");
		// A filled urlClick marks the item as set up, since its icon never arrives here.
		Until(() => Item(0) != null && Item(0).urlClick != "");
		string log = Logged(() => {
			Host.Click(Item(0).gameObject);
			// Escape works as the back key and opens the menu as Play would, now logged as
			// ClickedItem.
			Host.SetKey(KeyCode.Escape, true);
			Run(0.5f);
		});
		Assert.Equal("market://a", Host.LastOpenedUrl);
		Assert.Contains("IntroScreen/Click/com.a", log);
		Assert.Contains("IntroScreen/PlayButton/ClickedItem", log);
		Assert.Equal("SceneMenus", Host.LoadedScene);
		// The cph report is sent in real time after the click, so the test polls for it.
		Until(() => server.Requests.Any(r => r.Contains("a=cph")));
		Assert.Contains("/api/mmusiaph.ashx?di=host-device&a=cph&lng=en&pn=com.renrivan.game.fireman&pn2=com.a&os=android", server.Requests);
		NoErrors();
	}

	[Theory]
	[InlineData(10, "Cached")]
	[InlineData(16, "Served")]
	public void CacheYoungerThan15MinutesIsShownElseTheServerListReplacesIt(int minutes, string shown)
	{
		// The server always answers, so only the cache age decides which name appears.
		server = new Server(p => p.EndsWith(".ashx") ? Encoding.UTF8.GetBytes(GAMES.Replace("Game A", "Served")) : null);
		string cache = WriteCache(GAMES.Replace("Game A", "Cached"), minutes);
		Host.LoadScene("intro");
		Until(() => Item(0) != null && Item(0).urlClick != "");
		Assert.Equal(shown, Item(0).label.text);
		Assert.Null(Item(1));
		// A 10-minute cache stays as written; at 16 minutes the served list overwrites it.
		Assert.Contains(shown, File.ReadAllText(cache));
		NoErrors();
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ServerErrorsAreRetriedThreeTimesThenAStaleCacheIsShown(bool cached)
	{
		server = new Server(p => null);
		// 60 minutes is past the 15-minute limit, so this cache can only serve as a fallback.
		if (cached) WriteCache(GAMES, 60);
		Host.LoadScene("intro");
		// Four list requests: the first try and three retries.
		Until(() => server.Requests.Count(r => r.StartsWith("/api")) == 4);
		// Gives a fifth request time to arrive, so the count below would catch an extra retry.
		Settle();
		if (cached) Until(() => Item(0) != null);
		Assert.Equal(4, server.Requests.Count(r => r.StartsWith("/api")));
		Assert.Equal(cached, Item(0) != null);
		NoErrors();
	}

	[Theory]
	[InlineData("{\"OK\":1,\"items\":[{\"appid\":\"1\",\"name\":\"NoIcon\",\"pname\":\"p\",\"url\":\"u\"},@]}", true)]
	[InlineData("{\"OK\":0,\"items\":[@]}", false)]
	[InlineData("not json", false)]
	public void ItemsMissingAKeyAndListsNotOkAreSkipped(string json, bool shown)
	{
		NoServer();
		// The '@' slot takes ITEM_A; the 0-minute cache is fresh and no server answers, so the
		// cached text alone decides what shows.
		WriteCache(json.Replace("@", ITEM_A), 0);
		Load("intro", 0.5f);
		// In the first case the item without iconurl is dropped, so ITEM_A takes slot 0 rather
		// than slot 1.
		Assert.Equal(shown, Item(0) != null && Item(0).itemFromApi.name == "Game A");
		Assert.Null(Item(1));
		NoErrors();
	}

	[Fact]
	public void IconsComeFromTheImageCacheWithoutARequestAndAFailedOneLeavesOnlyTheName()
	{
		server = new Server(p => null);
		// a.png is already in the image cache, while a request for b.png gets error 500.
		WriteCache(List(ITEM_A + "," + ITEM_B), 0);
		Directory.CreateDirectory(Path.Combine(Host.PersistentDataPath, "imgcache"));
		File.WriteAllBytes(Path.Combine(Host.PersistentDataPath, "imgcache", "httpiconsexampleapng"), Png());
		Host.LoadScene("intro");
		Until(() => Item(0) != null && Item(1) != null && Item(0).urlClick != "" && Item(1).urlClick != "");
		Assert.Equal(8, Item(0).texture.mainTexture.width);
		Assert.Null(Item(1).texture.mainTexture);
		Assert.Equal("Game B", Item(1).label.text);
		Assert.Equal("market://b", Item(1).urlClick);
		// A cached icon is read from disk with no request; icon requests have an empty body, so
		// each entry is the path plus '?'.
		Assert.DoesNotContain("/a.png?", server.Requests);
		Assert.Contains("/b.png?", server.Requests);
		// A failed download leaves no file in the image cache.
		Assert.False(File.Exists(Path.Combine(Host.PersistentDataPath, "imgcache", "httpiconsexamplebpng")));
		NoErrors();
	}

	[Theory]
	[InlineData(true, false, "ScenePlay3")]
	[InlineData(false, true, "SceneMenus")]
	[InlineData(false, false, "SceneLoading")]
	public void LoadingSceneOpensTheLevelOrTheMenuAsFlaggedWhileTheHelmetTurns(bool game, bool menu, string next)
	{
		VarsManager vars = Vars();
		vars.loadGame = game;
		vars.loadMenu = menu;
		Host.LoadScene("SceneLoading");
		Host.Step(1f / 30);
		// After one 1/30 s frame, z is 360 - 180/30 = 354, a clockwise turn.
		Assert.Equal(354f, Obj("casque").transform.localEulerAngles.z, 2);   // clockwise, 180 degrees a second
		Run(0.5f);
		// With neither flag set the scene stays in SceneLoading.
		Assert.Equal(next, Host.LoadedScene);
		NoErrors();
	}

	static string List(string items) { return "{\"OK\":1,\"items\":[" + items + "]}"; }
	static byte[] Png() { return new Texture2D(8, 8, TextureFormat.ARGB32, false).EncodeToPNG(); }

	static IntroScreenButton Item(int i)
	{
		// Items are named by their index padded to four digits, so index 3 gives 0003button; the
		// result is null until that item exists.
		GameObject go = Host.FindAll().FirstOrDefault(g => g.name == i.ToString("0000") + "button");
		return go != null ? go.GetComponent<IntroScreenButton>() : null;
	}

	static string WriteCache(string json, int minutesOld)
	{
		string file = Path.Combine(Host.PersistentDataPath, CACHE);
		File.WriteAllText(file, json);
		// The cache age comes from the file's write time, so backdating the file sets the age.
		File.SetLastWriteTime(file, DateTime.Now.AddMinutes(-minutesOld));
		return file;
	}

	/// <summary>Steps frames until done holds (requests run in real time), at most 10 s.</summary>
	static void Until(Func<bool> done)
	{
		// The 2 ms sleep per frame gives the HTTP threads real time; after 10 s the final assert
		// fails instead of hanging.
		for (DateTime end = DateTime.Now.AddSeconds(10); !done() && DateTime.Now < end; Thread.Sleep(2)) Host.Step(1f / 30);
		Assert.True(done());
	}

	/// <summary>Lets answers in flight arrive and the code act on them.</summary>
	static void Settle() { for (int i = 0; i < 60; i++, Thread.Sleep(5)) Host.Step(1f / 30); }

	static int FreePort()
	{
		// Port 0 lets the OS pick a free port, which is read back and released so the caller can
		// bind it.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	/// <summary>Requests go to a port where nothing listens: they fail at once.</summary>
	static void NoServer() { Host.WebHost = "http://127.0.0.1:" + FreePort(); }

	/// <summary>
	/// The pre-home server and the icon host on 127.0.0.1: answers by path (null: error 500), the list gzipped if
	/// asked; keeps each request as "path?body".
	/// </summary>
	sealed class Server : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly List<string> requests = new List<string>();

		public Server(Func<string, byte[]> answer, bool gzip = false)
		{
			string url = "http://127.0.0.1:" + FreePort();
			listener.Prefixes.Add(url + "/");
			listener.Start();
			// The code under test now sends both list and icon requests to this listener.
			Host.WebHost = url;
			Task.Run(() => Serve(answer, gzip));
		}

		/// <summary>
		/// Returns a copy taken under the lock, since Serve adds to the list from a pool thread.
		/// </summary>
		public string[] Requests { get { lock (requests) return requests.ToArray(); } }

		async Task Serve(Func<string, byte[]> answer, bool gzip)
		{
			while (listener.IsListening) {
				HttpListenerContext c;
				try {
					// Closing the listener makes this wait throw, which ends the loop.
					c = await listener.GetContextAsync();
				} catch (Exception) {
					return;
				}
				string path = c.Request.Url.AbsolutePath;
				// The body is read before answering; icon GETs leave it empty.
				lock (requests) requests.Add(path + "?" + new StreamReader(c.Request.InputStream).ReadToEnd());
				byte[] body = answer(path);
				// Only a non-null list answer is compressed, and the header is added before any
				// body is written.
				if (body != null && gzip && path.EndsWith(".ashx")) {
					MemoryStream zipped = new MemoryStream();
					using (GZipStream z = new GZipStream(zipped, CompressionMode.Compress)) z.Write(body, 0, body.Length);
					body = zipped.ToArray();
					c.Response.AddHeader("Content-Encoding", "gzip");
				}
				if (body == null) c.Response.StatusCode = 500;
				else c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
		}

		public void Dispose() { listener.Close(); }
	}
}
