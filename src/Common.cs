using System;
using UnityEngine;

/// <summary>
/// Small math and scene helpers shared by the level objects.
/// </summary>
public static class Common {

	/// <summary>
	/// Absolute value truncated to an int: -39.9 gives 39.
	/// </summary>
	public static int Absi(float v) {
		return (int)Math.Abs(v);
	}

	/// <summary>
	/// a at t = 0, b at t = 1.
	/// </summary>
	public static float lerpLinear(float a, float b, float t) {
		return a + (b - a) * t;
	}

	/// <summary>
	/// Nearest multiple of step: RoundTo(127, 50) gives 150, RoundTo(121, 50) gives 100.
	/// </summary>
	public static float RoundTo(float v, float step) {
		return (float)Math.Round(v / step) * step;
	}

	public static bool ApproximatelyEquals(float a, float b) {
		return Math.Abs(a - b) < 0.001f;
	}

	/// <summary>
	/// The transform of the active object with this name, or null when there is none.
	/// </summary>
	public static Transform FindTransform(string name) {
		GameObject go = GameObject.Find(name);
		return go != null ? go.transform : null;
	}
}
