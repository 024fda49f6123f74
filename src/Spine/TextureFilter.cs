/*
 * Spine texture filtering modes, plain and with mipmap combinations.
 */
namespace Spine {
	public enum TextureFilter {
		Nearest,
		Linear,
		MipMap,
		MipMapNearestNearest,
		MipMapLinearNearest,
		MipMapNearestLinear,
		MipMapLinearLinear
	}
}
