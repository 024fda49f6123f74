// Stand-in for UnityEngine.Advertisements.Advertisement (Unity Ads 1.x): not supported here, never ready, shows nothing.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Initialize(string appId, bool testMode) { }

		public static bool isSupported { get { return false; } }
		public static bool isShowing { get { return false; } }

		public static bool isReady(string zoneId) { return false; }

		public static void Show(string zoneId, ShowOptions options) { }
	}
}
