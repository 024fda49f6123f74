// Stand-in for UnityEngine.Input (Unity 4) with Touch, TouchPhase, KeyCode and IMECompositionMode: state fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
		static readonly bool[] mouse = new bool[3], mouseBefore = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static List<Touch> touches = new List<Touch>();

		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Always empty in this stub, since the host feeds no text; Unity gives the characters
		/// typed during the frame.
		/// </summary>
		public static string inputString { get { return ""; } }
		public static string compositionString { get { return ""; } }
		public static Vector2 compositionCursorPos { get; set; }
		public static IMECompositionMode imeCompositionMode { get; set; }

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		/// <summary>
		/// An axis never set through SetAxis reads 0 here, where Unity throws an ArgumentException
		/// for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		/// <summary>
		/// Gives the same value as GetAxis here; in Unity only GetAxisRaw skips the smoothing.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static string[] GetJoystickNames() { return new string[0]; }

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && mouse[button]; }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && mouseUp[button]; }

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down) keys.Add(key);
			else keys.Remove(key);
		}

		internal static void SetMouse(Vector3 position, int button, bool down)
		{
			mousePosition = position;
			if (button >= 0 && button < 3) mouse[button] = down;
		}

		/// <summary>Frame start: the Down/Up edges are the changes since the last frame.</summary>
		internal static void BeginFrame()
		{
			keysDown.Clear();
			keysUp.Clear();
			foreach (KeyCode k in keys) if (!keysBefore.Contains(k)) keysDown.Add(k);
			foreach (KeyCode k in keysBefore) if (!keys.Contains(k)) keysUp.Add(k);
			keysBefore = new HashSet<KeyCode>(keys);
			for (int i = 0; i < 3; i++) {
				mouseDown[i] = mouse[i] && !mouseBefore[i];
				mouseUp[i] = !mouse[i] && mouseBefore[i];
				mouseBefore[i] = mouse[i];
			}
		}

		/// <summary>Frame end: edges clear; Began touches become Stationary, Ended/Canceled ones go.</summary>
		internal static void EndFrame()
		{
			keysDown.Clear();
			keysUp.Clear();
			for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
			List<Touch> next = new List<Touch>();
			foreach (Touch t in touches)
				if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
					next.Add(new Touch(t.position, TouchPhase.Stationary));
			touches = next;
		}

		internal static void Reset()
		{
			keys.Clear();
			keysBefore.Clear();
			keysDown.Clear();
			keysUp.Clear();
			for (int i = 0; i < 3; i++) mouse[i] = mouseBefore[i] = mouseDown[i] = mouseUp[i] = false;
			axes.Clear();
			touches = new List<Touch>();
			mousePosition = Vector3.zero;
			compositionCursorPos = Vector2.zero;
			imeCompositionMode = IMECompositionMode.Auto;
		}
	}

	public struct Touch
	{
		Vector2 mPosition;
		TouchPhase mPhase;

		internal Touch(Vector2 position, TouchPhase phase)
		{
			mPosition = position;
			mPhase = phase;
		}

		public Vector2 position { get { return mPosition; } }
		public TouchPhase phase { get { return mPhase; } }
	}

	/// <summary>
	/// There is no Moved phase, so Stationary is 1 and Ended is 2 here, where Unity numbers them
	/// Began 0, Moved 1, Stationary 2, Ended 3, Canceled 4.
	/// </summary>
	public enum TouchPhase { Began, Stationary, Ended, Canceled }

	public enum IMECompositionMode { Auto }

	/// <summary>The keys the game reads, with Unity's numbers.</summary>
	public enum KeyCode
	{
		Tab = 9,
		Return = 13,
		Escape = 27,
		W = 119,
		X = 120,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		RightShift = 303,
		LeftShift = 304,
		JoystickButton0 = 330,
		JoystickButton2 = 332,
	}
}
