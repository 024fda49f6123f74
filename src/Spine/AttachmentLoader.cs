namespace Spine {
	public interface AttachmentLoader {
		/// <returns>May be null to use the existing region.</returns>
		Attachment NewAttachment (Skin skin, AttachmentType type, string name);
	}
}
