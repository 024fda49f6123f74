// Stand-in for spine-csharp 1.x Spine.Animation: a named animation and its length in seconds (no timelines).
namespace Spine {
	public class Animation {
		public string Name { get; private set; }
		public float Duration { get; private set; }

		internal Animation (string name, float duration) {
			Name = name;
			Duration = duration;
		}
	}
}
