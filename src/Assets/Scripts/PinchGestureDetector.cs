/*
 * Turns two-finger touches into a running pinch scale. Each frame's touches feed one published
 * stream. One branch records the touch center when a second finger lands; the other multiplies
 * frame-to-frame ratios of the widest finger spread. The latest value of both is raised as a
 * Scaling event. Enabling builds and connects the streams, and disabling disposes them.
 */
using System;
using System.Linq;
using briteren.app;
using UniRx;
using UnityEngine;
using UnityEngine.Events;

namespace briteren.framework.input
{
	public sealed class Scaling
	{
		public Vector2 Center { get; private set; }
		public float Scale { get; private set; }

		public Scaling(Vector2 center, float scale)
		{
			Center = center;
			Scale = scale;
		}
	}

	public class PinchGestureDetector : MonoBehaviour
	{
		[System.Serializable]
		private sealed class ScaleEvent : UnityEvent<Scaling> { }

		[SerializeField]
		private ScaleEvent _scaleEvent;

		private CompositeDisposable _subscribers;

		private static float GetMaxLength(Touch[] touches)
		{
			float m = 0;

			for (int i = 0; i < touches.Length - 1; i++)
			{
				for (int j = i + 1; j < touches.Length; j++)
				{
					m = Mathf.Max(m, Vector2.Distance(touches[i].position, touches[j].position));
				}
			}

			return m;
		}

		private static Vector2 GetCenter(Touch[] touches)
		{
			return touches.Select(touch => touch.position).Aggregate(Vector2.zero, (previous, current) => previous + current) / touches.Length;
		}

		private void OnEnable()
		{
			_subscribers = new CompositeDisposable();

			var frameTouches =
				this.EveryUpdate()
					.Select(_ => Input.touches)
					.Publish();

			// Observe touch-center when a second touch begins
			var centerStream =
				frameTouches
					.Buffer(2, 1)
					.Where(touches => touches[0].Length <= 1 && 2 <= touches[1].Length)
					.Select(touches => GetCenter(touches[1]));

			// Calc local maximum distance between touches with 2-frame
			var scaleStream =
				frameTouches
					.Buffer(2, 1)
					.Where(touches => touches.All(touch => 2 <= touch.Length))
					.Select(touches => GetMaxLength(touches[1]) / GetMaxLength(touches[0]))
					.Scan(1f, (scale, rate) => scale * rate)
					.Skip(1);

			// CombineLatest emits only once both a center and a scale exist, then on each new
			// value of either. Scan is reset only by re-enabling, so the scale carries into the
			// next pinch. For example, spreads of 100, 120 and 150 pixels give rates 1.2 and 1.25
			// and running scales 1.2 then 1.5, and Skip drops the 1.2.
			var subscribeScale =
				centerStream
					.CombineLatest(scaleStream, (center, scale) => new Scaling(center, scale))
					.Subscribe(_scaleEvent.Invoke);

			_subscribers.Add(frameTouches.Connect());
			_subscribers.Add(subscribeScale);
		}

		private void OnDisable()
		{
			_subscribers.Dispose();
		}
	}
}
