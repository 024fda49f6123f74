// Stand-in for UnityEngine.Time (Unity 4): frame times, set by the host's frame loop (Host.Step).
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; internal set; } = 0.02f;
		public static float time { get; internal set; }
		public static float timeScale { get; internal set; } = 1f;
		internal static int frameCount;

		internal static void Reset()
		{
			deltaTime = 0f;
			fixedDeltaTime = 0.02f;
			time = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
