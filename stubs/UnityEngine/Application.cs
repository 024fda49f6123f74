// Stand-in for UnityEngine.Application (Unity 4) and SystemLanguage: folders, language, scene loading, URLs and Quit.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static string persistentDataPath { get { return Host.PersistentDataPath; } }
		public static SystemLanguage systemLanguage { get { return Host.SystemLanguage; } }

		/// <summary>Loads the scene at the end of the current frame.</summary>
		public static void LoadLevel(string name)
		{
			Engine.Scene s = Engine.FindScene(name, 0);
			if (s != null) Engine.nextLoad = s;
		}

		public static AsyncOperation LoadLevelAsync(string levelName) { return Queue(Engine.FindScene(levelName, 0), false); }
		public static AsyncOperation LoadLevelAsync(int index) { return Queue(Engine.FindScene(null, index), false); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Queue(Engine.FindScene(null, index), true); }

		static AsyncOperation Queue(Engine.Scene scene, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			op.scene = scene;
			op.additive = additive;
			if (scene == null) {
				op.isDone = true;
				op.progress = 1f;
			} else Engine.loads.Add(op);
			return op;
		}

		public static void OpenURL(string url)
		{
			Host.LastOpenedUrl = url;
			Debug.Log("OpenURL: " + url);
		}

		public static void Quit() { Host.QuitCalled = true; }
	}

	public enum SystemLanguage
	{
		English, French
	}

	/// <summary>A scene load in progress: it waits at progress 0.9 while allowSceneActivation is false.</summary>
	public sealed class AsyncOperation
	{
		internal Engine.Scene scene;
		internal bool additive;

		internal AsyncOperation() { allowSceneActivation = true; }

		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; }
	}
}
