// Stand-in for UnityEngine.Screen (Unity 4): the screen size, set by the host (Host.SetScreen).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}
}
