// Stand-in for the Spine runtime (spine-csharp, namespace Spine), in the older shape the game calls: Animation.name,
// and an AnimationState whose Complete event takes (state, trackIndex, loopCount). There are no skeleton files:
// an animation exists once it is asked for and lasts SkeletonData.DefaultDuration seconds unless its Duration is
// set. The state keeps the animation playing on each track, moves it on with Update, raises Complete at its end
// (at every end for a looping one) and starts a queued animation when its delay has passed.
using System.Collections.Generic;

namespace Spine
{
	public class Animation
	{
		public string name;
		public float Duration;

		public Animation(string name, float duration)
		{
			this.name = name;
			Duration = duration;
		}
	}

	public class SkeletonData
	{
		const float DefaultDuration = 1f;

		private readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

		public Animation FindAnimation(string animationName)
		{
			Animation animation;
			if (!animations.TryGetValue(animationName, out animation))
			{
				animation = new Animation(animationName, DefaultDuration);
				animations[animationName] = animation;
			}
			return animation;
		}
	}

	public class Skeleton
	{
		public SkeletonData Data { get; private set; }

		public Skeleton(SkeletonData data)
		{
			Data = data;
		}
	}

	public class TrackEntry
	{
		public Animation Animation { get; private set; }
		internal bool loop;
		internal float delay;
		internal float time;
		internal int completed;
		internal TrackEntry next;

		internal TrackEntry(Animation animation, bool loop)
		{
			Animation = animation;
			this.loop = loop;
		}
	}

	public class AnimationState
	{
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event CompleteDelegate Complete;

		private readonly SkeletonData data;
		private readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public AnimationState(SkeletonData data)
		{
			this.data = data;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = new TrackEntry(data.FindAnimation(animationName), loop);
			while (tracks.Count <= trackIndex)
			{
				tracks.Add(null);
			}
			tracks[trackIndex] = entry;
			return entry;
		}

		/// <summary>
		/// Queues the animation to start delay seconds after the last one queued on the track starts; on an empty
		/// track it starts at once.
		/// </summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null)
			{
				return SetAnimation(trackIndex, animationName, loop);
			}
			while (last.next != null)
			{
				last = last.next;
			}
			last.next = new TrackEntry(data.FindAnimation(animationName), loop);
			last.next.delay = delay;
			return last.next;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		public void ClearTracks()
		{
			tracks.Clear();
		}

		// Poses the skeleton's bones; there are none to pose here.
		public void Apply(Skeleton skeleton)
		{
		}

		public void Update(float delta)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry entry = tracks[i];
				if (entry == null)
				{
					continue;
				}
				entry.time += delta;
				float duration = entry.Animation.Duration;
				int count = duration > 0f ? (int)(entry.time / duration) : 1;
				if (!entry.loop && count > 1)
				{
					count = 1;
				}
				if (count > entry.completed)
				{
					entry.completed = count;
					if (Complete != null)
					{
						Complete(this, i, count);
					}
				}
				// A Complete handler may have set another animation or cleared the tracks.
				if (i < tracks.Count && tracks[i] == entry && entry.next != null && entry.time >= entry.next.delay)
				{
					entry.next.time = entry.time - entry.next.delay;
					tracks[i] = entry.next;
				}
			}
		}
	}
}
