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
		// phone's event receiver; the phone's call log starts empty.
		NewRun(typeof(PluginScript), "instance", null);
		AndroidJNI.Calls.Clear();
	}

	/// <summary>Puts back a static that a new run of the program would start with.</summary>
	protected static void NewRun(System.Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
	}

	/// <summary>Loads a scene and lets it run for a moment.</summary>
	protected static void Load(string scene, float seconds = 1f) { Host.LoadScene(scene); Run(seconds); }
	protected static void Run(float seconds) { Host.Run(seconds, 1f / 30); }
	/// <summary>An object by name, active or not.</summary>
	protected static GameObject Obj(string name) { return Host.FindAll().First(g => g.name == name); }
	/// <summary>Clicks as a player would, then lets the wipe run.</summary>
	protected static void Click(string name, float after = 0.5f) { Host.Click(Obj(name)); Run(after); }
	protected static void NoErrors() { Assert.Empty(Host.Exceptions); }
}
