// Stand-in for DOTween (Demigiant), DG.Tweening: tweens that move a value over the engine's time. A hidden
// "[DOTween]" object, kept across scenes, advances every running tween each frame by Time.deltaTime, applies the
// eased value and calls OnComplete at the end; a tween whose target was destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease
	{
		Linear,
		OutQuad,
		InQuart,
		OutQuart,
		InCirc,
		OutCirc
	}

	public enum RotateMode
	{
		Fast,
		WorldAxisAdd
	}

	public class Tweener
	{
		internal readonly Component target;
		private readonly float duration;
		// Reads the start value when the tween starts and returns the setter for an eased position 0..1.
		private readonly Func<Action<float>> startup;
		private Action<float> setter;
		private float elapsed;
		private Ease ease = Ease.OutQuad;
		private TweenCallback onComplete;

		internal Tweener(Component target, float duration, Func<Action<float>> startup)
		{
			this.target = target;
			this.duration = duration;
			this.startup = startup;
		}

		public Tweener SetEase(Ease ease)
		{
			this.ease = ease;
			return this;
		}

		public Tweener OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}

		// Moves the tween on by deltaTime; true when it has reached its end.
		internal bool Advance(float deltaTime)
		{
			elapsed += deltaTime;
			float t = duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f;
			Apply(Evaluate(ease, t));
			return t >= 1f;
		}

		internal void Apply(float position)
		{
			if (setter == null)
			{
				setter = startup();
			}
			setter(position);
		}

		internal void CallOnComplete()
		{
			if (onComplete != null)
			{
				onComplete();
			}
		}

		private static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InQuart: return t * t * t * t;
				case Ease.OutQuart: t = 1f - t; return 1f - t * t * t * t;
				case Ease.InCirc: return 1f - (float)Math.Sqrt(1f - t * t);
				case Ease.OutCirc: t = t - 1f; return (float)Math.Sqrt(1f - t * t);
				default: return t * (2f - t);
			}
		}
	}

	public static class DOTween
	{
		private static readonly List<Tweener> tweens = new List<Tweener>();
		private static DOTweenComponent updater;

		/// <summary>
		/// Sends every running tween of the target to its end value and calls its OnComplete. withCallbacks only
		/// matters for sequences, which are not used here.
		/// </summary>
		public static int Complete(object targetOrId, bool withCallbacks = false)
		{
			int count = 0;
			foreach (Tweener tween in tweens.ToArray())
			{
				// A callback of an earlier tween may already have completed this one.
				if ((object)tween.target == targetOrId && tweens.Remove(tween))
				{
					tween.Apply(1f);
					tween.CallOnComplete();
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Stops every running tween of the target where it is, without calling its OnComplete.
		/// </summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			if (complete)
			{
				return Complete(targetOrId);
			}
			return tweens.RemoveAll(tween => (object)tween.target == targetOrId);
		}

		internal static Tweener Add(Tweener tween)
		{
			if (updater == null)
			{
				GameObject obj = new GameObject("[DOTween]");
				updater = obj.AddComponent<DOTweenComponent>();
				UnityEngine.Object.DontDestroyOnLoad(obj);
			}
			tweens.Add(tween);
			return tween;
		}

		// Tweens started during this pass (from a callback) move from the next frame on.
		internal static void Update(float deltaTime)
		{
			foreach (Tweener tween in tweens.ToArray())
			{
				if (!tweens.Contains(tween))
				{
					continue;
				}
				if (tween.target == null)
				{
					tweens.Remove(tween);
				}
				else if (tween.Advance(deltaTime))
				{
					tweens.Remove(tween);
					tween.CallOnComplete();
				}
			}
		}
	}

	internal class DOTweenComponent : MonoBehaviour
	{
		private void Update()
		{
			DOTween.Update(Time.deltaTime);
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	// The game imports this namespace and uses nothing from it; this type only makes it exist.
	internal static class Placeholder
	{
	}
}
