// Stand-in for Nix.Maths.Utils (the studio's maths helpers).
namespace Nix.Maths
{
	public static class Utils
	{
		// Where value lies between min (0) and max (100), in percent.
		public static float getPercent(float max, float value, float min) { return (value - min) / (max - min) * 100f; }
	}
}
