// Stand-in for spine-unity's components (namespace Spine.Unity): SkeletonAnimation and SkeletonGraphic hold a
// skeleton and its animation state, made in Awake, and move the state on by Time.deltaTime every frame. Nothing
// is drawn.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public bool loop;
		public Skeleton skeleton;
		public AnimationState state;

		public Skeleton Skeleton
		{
			get { return skeleton; }
		}

		/// <summary>
		/// The animation playing on track 0, or null.
		/// </summary>
		public string AnimationName
		{
			get
			{
				TrackEntry entry = state.GetCurrent(0);
				return entry == null ? null : entry.Animation.name;
			}
		}

		private void Awake()
		{
			skeleton = new Skeleton(new SkeletonData());
			state = new AnimationState(skeleton.Data);
		}

		private void Update()
		{
			state.Update(Time.deltaTime);
		}
	}

	public class SkeletonGraphic : MonoBehaviour
	{
		public Skeleton Skeleton { get; private set; }
		public AnimationState AnimationState { get; private set; }

		public SkeletonData SkeletonData
		{
			get { return Skeleton.Data; }
		}

		private void Awake()
		{
			Skeleton = new Skeleton(new SkeletonData());
			AnimationState = new AnimationState(Skeleton.Data);
		}

		private void Update()
		{
			AnimationState.Update(Time.deltaTime);
		}
	}
}
