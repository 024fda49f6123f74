using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from a clean engine with the example's scenes registered, as the program joins them.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest() { Host.Reset(); Scenes.Register(); }

	/// <summary>Loads a scene and lets it run for a moment.</summary>
	protected static void Load(string scene, float seconds = 1f) { Host.LoadScene(scene); Run(seconds); }
	protected static void Run(float seconds) { Host.Run(seconds, 1f / 30); }
	/// <summary>An object by name, active or not.</summary>
	protected static GameObject Obj(string name) { return Host.FindAll().First(g => g.name == name); }
	/// <summary>Clicks as a player would, then lets the wipe run.</summary>
	protected static void Click(string name, float after = 0.5f) { Host.Click(Obj(name)); Run(after); }
	protected static void NoErrors() { Assert.Empty(Host.Exceptions); }
}
