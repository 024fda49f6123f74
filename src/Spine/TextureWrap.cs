/*
 * Spine texture wrap modes for coordinates outside the texture.
 */
namespace Spine {
	public enum TextureWrap {
		MirroredRepeat,
		ClampToEdge,
		Repeat
	}
}
