// Stand-in for what the Unity player does around the scripts: the host's handle on scenes, frames, input, folders and flags.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// The host's side of the engine stand-in.
	/// <list type="bullet">
	/// <item><c>RegisterScene(string name, int buildIndex, Action builder)</c>: a scene, built by code. While a builder
	/// (or <c>Build</c>) runs, Awake/OnEnable are held and then run in creation order, so it can set inspector fields first.</item>
	/// <item><c>LoadScene(string name)</c>, <c>LoadScene(int buildIndex)</c>: load at once (destroys scene objects not kept
	/// by DontDestroyOnLoad, then builds). <c>LoadedScene</c>: the last scene loaded (additive too);
	/// <c>event SceneLoaded(name)</c> after each load.</item>
	/// <item><c>Build(Action build)</c>: runs code with Awake/OnEnable held, as a scene builder does.
	/// <c>MakePrefab(GameObject go)</c>: detaches a tree from the scene into a template (no messages, not found);
	/// Instantiate makes live copies. Make prefabs inside a builder or Build, so that they never get Awake.</item>
	/// <item><c>Step(float dt)</c>: one frame: input edges, Start, FixedUpdate per the fixed-step accumulator, Update,
	/// coroutines, LateUpdate, end-of-frame destroys, pending scene loads. <c>Run(float seconds, float dt)</c>: steps until
	/// then or until Quit is called.</item>
	/// <item>Input: <c>SetKey(KeyCode, bool)</c>, <c>SetAxis(string, float)</c>, <c>MakeTouch(Vector2, TouchPhase)</c>,
	/// <c>SetTouches(params Touch[])</c> (Began becomes Stationary after a frame, Ended/Canceled go),
	/// <c>SetMouse(Vector3 position, int button, bool down)</c>; <c>Click(GameObject)</c> sends OnPress(true), OnPress(false),
	/// OnClick as NGUI's UICamera does. <c>SetScreen(int width, int height)</c> (default 1280x720).</item>
	/// <item>Settings and flags: <c>ResourcesPath</c> (default AppContext.BaseDirectory/Resources), <c>PersistentDataPath</c>
	/// (default a fresh temp folder, deleted when the path is set or reset), <c>SystemLanguage</c> (default English), <c>QuitCalled</c>, <c>LastOpenedUrl</c>, <c>WebHost</c> (where WWW sends its requests),
	/// <c>Exceptions</c> (thrown by scripts' messages and coroutines: logged and kept, not rethrown), <c>FindAll()</c> (live
	/// scene objects, active or not).</item>
	/// <item><c>Reset()</c>: destroys every object and clears scenes, input, time, screen, folders, prefs cache and flags.</item>
	/// </list>
	/// </summary>
	public static class Host
	{
		static string resourcesPath, persistentDataPath, tempFolder;   // tempFolder: made here, deleted when replaced

		public static void RegisterScene(string name, int buildIndex, Action builder)
		{
			Engine.scenes.RemoveAll(s => s.name == name || s.index == buildIndex);
			Engine.scenes.Add(new Engine.Scene { name = name, index = buildIndex, builder = builder });
		}

		public static void LoadScene(string name) { Engine.Load(Engine.FindScene(name, 0), false); }
		public static void LoadScene(int buildIndex) { Engine.Load(Engine.FindScene(null, buildIndex), false); }

		public static string LoadedScene { get { return Engine.loadedScene; } }

		public static event Action<string> SceneLoaded {
			add { Engine.sceneLoaded += value; }
			remove { Engine.sceneLoaded -= value; }
		}

		public static void Build(Action build) { Engine.Hold(build); }

		public static GameObject MakePrefab(GameObject go)
		{
			go.transform.SetParentRaw(null);
			List<GameObject> all = new List<GameObject>();
			Engine.Collect(go, all);
			foreach (GameObject g in all) {
				g.template = true;
				Engine.objects.Remove(g);
			}
			return go;
		}

		public static void Step(float dt) { Engine.Step(dt); }

		public static void Run(float seconds, float dt)
		{
			for (float t = 0f; t < seconds - dt * 0.5f && !QuitCalled; t += dt) Engine.Step(dt);
		}

		public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static Touch MakeTouch(Vector2 position, TouchPhase phase) { return new Touch(position, phase); }
		public static void SetTouches(params Touch[] touches) { Input.touches = new List<Touch>(touches); }
		public static void SetMouse(Vector3 position, int button, bool down) { Input.SetMouse(position, button, down); }

		public static void Click(GameObject go)
		{
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static string ResourcesPath {
			get { return resourcesPath ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set {
				resourcesPath = value;
				Resources.ClearCache();
			}
		}

		public static string PersistentDataPath {
			get {
				if (persistentDataPath == null) {
					persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-" + Guid.NewGuid().ToString("N"));
					tempFolder = persistentDataPath;
				}
				Directory.CreateDirectory(persistentDataPath);
				return persistentDataPath;
			}
			set {
				if (tempFolder != null && Directory.Exists(tempFolder)) Directory.Delete(tempFolder, true);
				tempFolder = null;
				persistentDataPath = value;
				PlayerPrefs.ClearCache();
			}
		}

		public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;
		public static bool QuitCalled { get; internal set; }
		public static string LastOpenedUrl { get; internal set; }
		/// <summary>When set (e.g. "http://127.0.0.1:8080"), WWW sends every request there: the servers the code names are not called.</summary>
		public static string WebHost { get; set; }
		public static IList<Exception> Exceptions { get { return Engine.exceptions; } }

		public static List<GameObject> FindAll() { return new List<GameObject>(Engine.objects); }

		public static void Reset()
		{
			Engine.Reset();
			Input.Reset();
			Time.Reset();
			SetScreen(1280, 720);
			ResourcesPath = null;
			PersistentDataPath = null;
			SystemLanguage = SystemLanguage.English;
			QuitCalled = false;
			LastOpenedUrl = null;
			WebHost = null;
		}
	}
}
