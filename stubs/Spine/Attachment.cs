// Stand-in for spine-csharp 1.x Spine.Attachment: type only (what src Spine/AttachmentLoader returns).
namespace Spine {
	public class Attachment {
	}
}
