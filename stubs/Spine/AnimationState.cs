// Stand-in for spine-csharp 1.x Spine.AnimationState: the current animation, its time and a queue of the next ones.
using System.Collections.Generic;

namespace Spine {
	public class AnimationState {
		class Entry {
			public Animation animation;
			public bool loop;
		}

		readonly Dictionary<string, float> durations;
		readonly List<Entry> queue = new List<Entry>();

		/// <summary>
		/// The current animation; null before any is set.
		/// </summary>
		public Animation Animation { get; private set; }
		public bool Loop { get; private set; }
		/// <summary>
		/// Seconds since the current animation started (a looping one keeps counting; a one-shot stops at its Duration).
		/// </summary>
		public float Time { get; private set; }

		/// <summary>
		/// durations: length of each animation by name; a name not in it lasts 1 second.
		/// </summary>
		internal AnimationState (Dictionary<string, float> durations) {
			this.durations = durations ?? new Dictionary<string, float>();
		}

		/// <summary>
		/// Starts the animation at once; the queue is emptied.
		/// </summary>
		public void SetAnimation (string animationName, bool loop) {
			queue.Clear();
			Start(Find(animationName), loop);
		}

		/// <summary>
		/// Queues the animation to start when the current one reaches its Duration (for a looping one, the end of
		/// its first loop); starts it at once when there is none.
		/// </summary>
		public void AddAnimation (string animationName, bool loop) {
			Entry e = new Entry();
			e.animation = Find(animationName);
			e.loop = loop;
			if (Animation == null && queue.Count == 0) Start(e.animation, loop);
			else queue.Add(e);
		}

		/// <summary>
		/// Advances the time by delta; at the current animation's Duration, a one-shot stops there and the next
		/// queued one starts.
		/// </summary>
		internal void Update (float delta) {
			if (Animation == null) return;
			Time += delta;
			if (Time < Animation.Duration) return;
			if (queue.Count > 0) {
				Entry e = queue[0];
				queue.RemoveAt(0);
				Start(e.animation, e.loop);
			} else if (!Loop) {
				Time = Animation.Duration;
			}
		}

		void Start (Animation animation, bool loop) {
			Animation = animation;
			Loop = loop;
			Time = 0;
		}

		Animation Find (string name) {
			float d;
			if (name == null || !durations.TryGetValue(name, out d)) d = 1f;
			return new Animation(name, d);
		}
	}
}
