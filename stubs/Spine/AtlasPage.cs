// Stand-in for spine-csharp 1.x Spine.AtlasPage: type only (a parameter of src Spine/TextureLoader).
namespace Spine {
	public class AtlasPage {
	}
}
