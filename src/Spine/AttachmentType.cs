/*
 * Spine attachment kinds: a single region or a region sequence.
 */
namespace Spine {
	public enum AttachmentType {
		region,
		regionSequence
	}
}
