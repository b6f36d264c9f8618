// Stand-in for DOTween's shortcut extensions (DG.Tweening): the DO... calls the game makes on transforms, UI
// graphics and sliders. Each returns a running Tweener on the receiver.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Tween(target, duration, () =>
			{
				Vector3 from = target.position;
				return t => target.position = Snap(from + (endValue - from) * t, snapping);
			});
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Tween(target, duration, () =>
			{
				float from = target.position.x;
				return t => { Vector3 p = target.position; p.x = Snap(from + (endValue - from) * t, snapping); target.position = p; };
			});
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Tween(target, duration, () =>
			{
				float from = target.position.y;
				return t => { Vector3 p = target.position; p.y = Snap(from + (endValue - from) * t, snapping); target.position = p; };
			});
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Tween(target, duration, () =>
			{
				Vector3 from = target.localPosition;
				return t => target.localPosition = Snap(from + (endValue - from) * t, snapping);
			});
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Tween(target, duration, () =>
			{
				float from = target.localPosition.x;
				return t => { Vector3 p = target.localPosition; p.x = Snap(from + (endValue - from) * t, snapping); target.localPosition = p; };
			});
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Tween(target, duration, () =>
			{
				float from = target.localPosition.y;
				return t => { Vector3 p = target.localPosition; p.y = Snap(from + (endValue - from) * t, snapping); target.localPosition = p; };
			});
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Tween(target, duration, () =>
			{
				Vector3 from = target.localScale;
				return t => target.localScale = from + (endValue - from) * t;
			});
		}

		/// <summary>
		/// Turns through euler angles: Fast takes the shorter way to endValue on each axis (so whole turns add
		/// nothing), WorldAxisAdd turns by endValue on top of the start. Exact for turns about one axis, which is
		/// how the game turns its UI.
		/// </summary>
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Tween(target, duration, () =>
			{
				Vector3 from = target.localEulerAngles;
				// Every mode but WorldAxisAdd takes the shortest way here, unlike DOTween, where
				// LocalAxisAdd adds the turn about the local axes and FastBeyond360 keeps whole
				// turns.
				Vector3 by = mode == RotateMode.WorldAxisAdd ? endValue
					: new Vector3(Shortest(endValue.x - from.x), Shortest(endValue.y - from.y), Shortest(endValue.z - from.z));
				return t => target.localEulerAngles = from + by * t;
			});
		}

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return Tween(target, duration, () =>
			{
				float from = target.color.a;
				return t => { Color c = target.color; c.a = from + (endValue - from) * t; target.color = c; };
			});
		}

		public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
		{
			return Tween(target, duration, () =>
			{
				float from = target.value;
				return t => target.value = Snap(from + (endValue - from) * t, snapping);
			});
		}

		public static int DOComplete(this Component target, bool withCallbacks = false)
		{
			return DOTween.Complete(target, withCallbacks);
		}

		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}

		private static Tweener Tween(Component target, float duration, Func<Action<float>> startup)
		{
			return DOTween.Add(new Tweener(target, duration, startup));
		}

		private static float Shortest(float degrees)
		{
			return degrees - 360f * (float)Math.Floor((degrees + 180f) / 360f);
		}

		private static float Snap(float value, bool snapping)
		{
			return snapping ? (float)Math.Round(value) : value;
		}

		private static Vector3 Snap(Vector3 value, bool snapping)
		{
			return snapping ? new Vector3(Snap(value.x, true), Snap(value.y, true), Snap(value.z, true)) : value;
		}
	}
}
