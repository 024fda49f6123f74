// Stand-in for spine-csharp 1.x Spine.Skin: type only (a parameter of src Spine/AttachmentLoader).
namespace Spine {
	public class Skin {
	}
}
