using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from a clean engine with the example's scenes registered, as the program joins them.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		Host.Reset();
		Scenes.Register();
		// As a new run of the program: the plugin façade is made again on first use, and with it the
		// phone's event receiver; the interstitial is not initialized; the phone's call log starts empty.
		SetStatic(typeof(PluginScript), "instance", null);
		SetStatic(typeof(Interstial), "isInitialized", false);
		SetStatic(typeof(Interstial), "isReady", false);
		AndroidJNI.Calls.Clear();
	}

	/// <summary>Sets a private static, e.g. back to what a new run of the program starts with.</summary>
	protected static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
	}

	/// <summary>The game state, made as scene 0 makes it (it then lives through the scene loads).</summary>
	protected static VarsManager Vars() { return new GameObject("VarsManager").AddComponent<VarsManager>(); }
	protected static MenusManager M { get { return MenusManager.Instance; } }
	protected static Bando Banner { get { return M.mBando.GetComponent<Bando>(); } }

	/// <summary>Loads a scene and lets it run for a moment.</summary>
	protected static void Load(string scene, float seconds = 1f) { Host.LoadScene(scene); Run(seconds); }
	protected static void Run(float seconds) { Host.Run(seconds, 1f / 30); }
	/// <summary>An object by name, active or not; the live components of a type.</summary>
	protected static GameObject Obj(string name) { return Host.FindAll().First(g => g.name == name); }
	protected static T[] All<T>() where T : Component { return Host.FindAll().Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray(); }
	/// <summary>Clicks as a player would, then lets the wipe run.</summary>
	protected static void Click(string name, float after = 0.5f) { Click(Obj(name), after); }
	protected static void Click(GameObject go, float after = 0.5f) { Host.Click(go); Run(after); }
	protected static void NoErrors() { Assert.Empty(Host.Exceptions); }

	/// <summary>What the code logs meanwhile, e.g. the pages it tracks ("[Analytics] page").</summary>
	protected static string Logged(Action act)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			act();
		} finally {
			Console.SetOut(console);
		}
		return log.ToString();
	}
}
