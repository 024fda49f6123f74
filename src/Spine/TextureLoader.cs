/*
 * Spine hook to load an atlas page's texture and unload textures.
 */
namespace Spine {
	public interface TextureLoader {
		void Load (AtlasPage page, string path);
		void Unload (object texture);
	}
}
