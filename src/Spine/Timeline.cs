/*
 * Spine timeline, applied to a skeleton at a given time with an alpha value.
 */
namespace Spine {
	public interface Timeline {
		void Apply (Skeleton skeleton, float time, float alpha);
	}
}
