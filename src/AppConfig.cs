/// <summary>
/// Build settings: the store and device family this build is made for.
/// </summary>
public static class AppConfig {

	public enum PlatformEnum {
		AndroidGoogle,
		AndroidiDTGV,
		iOS,
		WindowPhone8,
	}

	public static PlatformEnum Platform = PlatformEnum.AndroidGoogle;
}
