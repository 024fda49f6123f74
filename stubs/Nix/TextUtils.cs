// Stand-in for Nix.Text.Utils (the studio's text helpers).
namespace Nix.Text
{
	public static class Utils
	{
		// The number padded with zeros to 4 digits: 7 -> "0007".
		public static string int2String0000(int i) { return i.ToString("0000"); }
	}
}
