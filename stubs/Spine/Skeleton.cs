// Stand-in for spine-csharp 1.x Spine.Skeleton: no bones; records the attachments set per slot.
using System.Collections.Generic;

namespace Spine {
	public class Skeleton {
		/// <summary>
		/// Attachment name per slot name, as set by SetAttachment since the last setup pose.
		/// </summary>
		public Dictionary<string, string> attachments = new Dictionary<string, string>();

		public void SetAttachment (string slotName, string attachmentName) {
			attachments[slotName] = attachmentName;
		}

		/// <summary>
		/// Bones and slots back to the setup pose: the attachments set are forgotten.
		/// </summary>
		public void SetToSetupPose () {
			attachments.Clear();
		}

		/// <summary>
		/// Slots back to the setup pose: the attachments set are forgotten.
		/// </summary>
		public void SetSlotsToSetupPose () {
			attachments.Clear();
		}
	}
}
