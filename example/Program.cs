// The start: does the Unity player's part. Registers the scenes, sets the folders, loads scene 0 and steps
// frames until the game quits or for the seconds given (default 10), then reports the scripts' exceptions.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program {

	const float DT = 1f / 30f;

	public static int Main(string[] args) {
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
		Host.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		// Saves persist across runs, so the launch count picks the intro from the second run on.
		Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "fireman-example");
		// The pre-home list's server is not called: WWW goes to this machine (FIREMAN_WEB_HOST sets where).
		Host.WebHost = Environment.GetEnvironmentVariable("FIREMAN_WEB_HOST") ?? "http://127.0.0.1:8080";
		Scenes.Register();
		float introLoaded = -1f;
		Host.SceneLoaded += name => {
			Console.WriteLine("== scene " + name);
			if (name == "intro") {
				introLoaded = Time.time;
			}
		};
		Host.LoadScene(0);
		for (float t = 0f; t < seconds && !Host.QuitCalled; t += DT) {
			Host.Step(DT);
			// The intro waits for the player: a few seconds in, press its Play button as a player would.
			if (introLoaded >= 0f && Time.time - introLoaded > 4f) {
				introLoaded = -1f;
				Console.WriteLine("== (Play pressed)");
				Host.Click(GameObject.Find("ButtonPlay"));
			}
		}
		foreach (Exception e in Host.Exceptions) {
			Console.WriteLine("Exception: " + e.Message);
		}
		Console.WriteLine(Host.Exceptions.Count + " exception(s)");
		return Host.Exceptions.Count > 0 ? 1 : 0;
	}
}
