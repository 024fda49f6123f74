// Stand-in for the phone's own values (read by the AndroidJNI stand-in): plain settings the host or tests may change.
namespace UnityEngine
{
	public static class DeviceSettings
	{
		public static string AppVersionName = "1.0";
		public static string UniqueID = "host-device";
		public static string PackageName = "com.example.game";
		public static int AndroidSDKVersion = 19;
		// Pixels per density-independent pixel: Core.getScreenDensity, and the factor of Core.dpi.
		public static float ScreenDensity = 1f;
		// Core.IsGoogleTV: a TV box (the menus then take the remote's keys).
		public static bool TV = false;
	}
}
