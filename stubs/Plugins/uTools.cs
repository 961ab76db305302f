// Stand-in for the uTools tween plug-in (namespace uTools: uGUI tweens in the manner of NGUI's tweeners).
// A tween runs while its component is enabled: on each Update it advances by Time.deltaTime after its
// delay, applies the eased value, and a Once tween turns enabled = false at its end (then onFinished).
// The concrete tweeners move (localPosition, or position when worldSpace), scale (localScale) and fade
// (the alpha of the Graphics on the object). Begin(...) is the plug-in's static entry point.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uTools
{
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeInCubic,
		easeOutQuart,
		easeOutQuint,
		easeInOutSine,
	}

	public enum LoopStyle
	{
		Once,
		PingPong,
	}

	public abstract class uTweener : MonoBehaviour
	{
		public EaseType method = EaseType.linear;
		public LoopStyle loopStyle = LoopStyle.Once;
		public float delay = 0f;
		public float duration = 1f;
		public UnityEvent onFinished = new UnityEvent();

		float mElapsed = 0f;
		float mFactor = 0f;

		// Starts the tween again from `from` (the delay counts anew).
		public void ResetToBeginning()
		{
			mElapsed = 0f;
			mFactor = 0f;
		}

		protected virtual void Update()
		{
			mElapsed += Time.deltaTime;
			float t = mElapsed - delay;
			if (t < 0f)
				return;

			float p = duration > 0f ? t / duration : 1f;
			if (loopStyle == LoopStyle.Once)
			{
				if (p >= 1f)
				{
					mFactor = 1f;
					Finish();
					return;
				}
				mFactor = p;
			}
			else if (duration <= 0f)
				mFactor = 0f;
			else
			{
				// PingPong: there and back, one duration each way
				float q = p - 2f * (float)System.Math.Floor(p / 2f);
				mFactor = q > 1f ? 2f - q : q;
			}
			Sample(mFactor, false);
		}

		void Finish()
		{
			Sample(1f, true);
			enabled = false;
			onFinished.Invoke();
		}

		// Applies the eased value of `factor` (0..1).
		public void Sample(float factor, bool isFinished)
		{
			OnUpdate(Ease(method, Clamp01(factor)), isFinished);
		}

		protected abstract void OnUpdate(float value, bool isFinished);

		static float Clamp01(float v) { return v < 0f ? 0f : (v > 1f ? 1f : v); }

		public static float Ease(EaseType type, float t)
		{
			switch (type)
			{
				case EaseType.easeInQuad: return t * t;
				case EaseType.easeInCubic: return t * t * t;
				case EaseType.easeOutQuart: { float u = t - 1f; return 1f - u * u * u * u; }
				case EaseType.easeOutQuint: { float u = t - 1f; return 1f + u * u * u * u * u; }
				case EaseType.easeInOutSine: return (float)(-0.5 * (System.Math.Cos(System.Math.PI * t) - 1.0));
				default: return t;
			}
		}

		// Gets (or adds) the tweener T on go and starts it afresh as a Once tween of `duration`.
		public static T Begin<T>(GameObject go, float duration, float delay) where T : uTweener
		{
			T comp = go.GetComponent<T>();
			if (comp == null)
				comp = go.AddComponent<T>();
			comp.duration = duration;
			comp.delay = delay;
			comp.method = EaseType.linear;
			comp.loopStyle = LoopStyle.Once;
			comp.ResetToBeginning();
			comp.enabled = true;
			return comp;
		}
	}

	public class uTweenPosition : uTweener
	{
		public Vector3 from;
		public Vector3 to;
		public bool worldSpace = false;

		protected override void OnUpdate(float t, bool isFinished)
		{
			var value = from + (to - from) * t;
			if (worldSpace) transform.position = value;
			else transform.localPosition = value;
		}

		public static uTweenPosition Begin(GameObject go, Vector3 from, Vector3 to, float duration = 1f, float delay = 0f)
		{
			var comp = Begin<uTweenPosition>(go, duration, delay);
			comp.from = from;
			comp.to = to;
			return comp;
		}
	}

	public class uTweenScale : uTweener
	{
		public Vector3 from = Vector3.one;
		public Vector3 to = Vector3.one;

		protected override void OnUpdate(float t, bool isFinished)
		{
			transform.localScale = from + (to - from) * t;
		}

		public static uTweenScale Begin(GameObject go, Vector3 from, Vector3 to, float duration = 1f, float delay = 0f)
		{
			var comp = Begin<uTweenScale>(go, duration, delay);
			comp.from = from;
			comp.to = to;
			return comp;
		}
	}

	public class uTweenAlpha : uTweener
	{
		public float from = 1f;
		public float to = 1f;

		// Sets the alpha of every Graphic (Image, Text ...) on the object.
		// GetComponents (not GetComponent) so that a placeholder object is given no Graphic it lacks.
		protected override void OnUpdate(float t, bool isFinished)
		{
			foreach (var graphic in GetComponents<Graphic>())
			{
				var c = graphic.color;
				c.a = from + (to - from) * t;
				graphic.color = c;
			}
		}

		public static uTweenAlpha Begin(GameObject go, float from, float to, float duration = 1f, float delay = 0f)
		{
			var comp = Begin<uTweenAlpha>(go, duration, delay);
			comp.from = from;
			comp.to = to;
			return comp;
		}
	}
}
