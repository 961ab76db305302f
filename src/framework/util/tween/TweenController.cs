/*
 * Drives position, scale and alpha tweens of its own GameObject through uTools. Each Tween method
 * starts a tweener with that tool's Begin, and setup then applies the ease type and loop style. A
 * position tween can start from the current local or world position, and a scale tween can be
 * given as one float that is expanded to a uniform Vector3.
 */
using UnityEngine;
using uTools;

namespace briteren.framework.util.tween{

	//自身のGameObjectをuToolsのTweenで動かす
	public class TweenController : MonoBehaviour {

		//位置のTween (動いている間 enabled)
		public uTweenPosition tweenPosition {
			get{
				var tweeners = GetComponents<uTweenPosition> ();
				// Reuses the first existing uTweenPosition. One is added only when none exists,
				// and it is added disabled so that it does not start moving on its own.
				if (tweeners.Length != 0) {
					return tweeners [0];
				}
				var tweener = gameObject.AddComponent<uTweenPosition> ();
				tweener.enabled = false;
				return tweener;
			}
		}

		//現在位置からtoへ
		public uTweener TweenPosition( Vector3 to , float duration , bool worldSpace = false , EaseType easeType = EaseType.linear , LoopStyle loopStyle = LoopStyle.Once ){
			// The start point is read in the same space that worldSpace selects, so the tween
			// starts where the object already is. For example, with worldSpace false and
			// localPosition (1,0,0), the tween runs from (1,0,0) to the given target.
			var from = worldSpace ? transform.position : transform.localPosition;
			return TweenPosition (from, to, duration, worldSpace, easeType, loopStyle);
		}

		public uTweener TweenPosition( Vector3 from , Vector3 to , float duration , bool worldSpace = false , EaseType easeType = EaseType.linear , LoopStyle loopStyle = LoopStyle.Once ){
			var tweener = uTweenPosition.Begin (gameObject, from, to, duration);
			tweener.worldSpace = worldSpace;
			return setup (tweener, easeType, loopStyle);
		}

		public uTweener TweenScale( Vector3 from , Vector3 to , float duration , EaseType easeType = EaseType.linear , LoopStyle loopStyle = LoopStyle.Once ){
			return setup (uTweenScale.Begin (gameObject, from, to, duration), easeType, loopStyle);
		}

		public uTweener TweenScale( float from , float to , float duration , EaseType easeType = EaseType.linear , LoopStyle loopStyle = LoopStyle.Once ){
			// Each float becomes a uniform scale, so a from value of 0.5 becomes (0.5, 0.5, 0.5).
			return TweenScale (Vector3.one * from, Vector3.one * to, duration, easeType, loopStyle);
		}

		public uTweener TweenAlpha( float from , float to , float duration , EaseType easeType = EaseType.linear , LoopStyle loopStyle = LoopStyle.Once ){
			return setup (uTweenAlpha.Begin (gameObject, from, to, duration), easeType, loopStyle);
		}

		/// <summary>
		/// Called after Begin has created or reused the tweener, so these settings override
		/// whatever it had before.
		/// </summary>
		static uTweener setup( uTweener tweener , EaseType easeType , LoopStyle loopStyle ){
			tweener.method = easeType;
			tweener.loopStyle = loopStyle;
			return tweener;
		}
	}
}
