/*
 * Plays a short shrink-and-fade burst over the header's drop counter for one drop colour. Load
 * activates the prefab, Setup moves it onto the matching header locator, and Start runs the tweens
 * and destroys the object when they finish.
 */
namespace app.scene.maingame.radar.target.drop {
	using System.Collections.Generic;
	using System.Collections;
	using UnityEngine;
	using UnityEngine.UI;
	using UniRx;
	using briteren.framework.util;
	using briteren.framework.util.tween;
	using app.data.product;

	public class DropBonusEffect : Scene.Object {

		public static DropBonusEffect Load(GameObject parent) {
			GameObject com = BehaviourEx.loadPrefabFromResources(Scene.RadarTargetPrefabDirectory + "/Drop/DropBonusEffect", parent);
			com.SetActive(true);
			return com.GetComponent<DropBonusEffect>();
		}

		public void Setup(app.data.Drop.Type type) {
			Transform t = null;
			switch(type)
			{
				case app.data.Drop.Type.Red:	t = scene.header.dropsView.redDropLocater; break;
				case app.data.Drop.Type.Blue:	t = scene.header.dropsView.blueDropLocater; break;
				case app.data.Drop.Type.Green:	t = scene.header.dropsView.greenDropLocater; break;
				case app.data.Drop.Type.Yellow:	t = scene.header.dropsView.yellowDropLocater; break;
				case app.data.Drop.Type.Purple:	t = scene.header.dropsView.purpleDropLocater; break;
				case app.data.Drop.Type.Rainbow:t = scene.header.dropsView.rainbowDropLocater; break;
				// Any type without its own locator falls back to the red one.
				default: t = scene.header.dropsView.redDropLocater; break;
			}

			// Offset by 5.5 units on x and y from the locator's world position.
			transform.position = t.position + new Vector3(5.5f, 5.5f, 0.0f);
		}

		private IEnumerator Start() {
			
			// The scale tween runs for 1.0 s and the alpha tween for 1.25 s. Waiting on the alpha
			// tween lets both finish before the object is destroyed.
			var	tweenScale = gameObject.tweenController().TweenScale(Vector3.one * 1.25f, Vector3.one * 0.125f, 1.0f, uTools.EaseType.easeOutQuint, uTools.LoopStyle.Once);
			var tweenAppha = gameObject.tweenController().TweenAlpha(1.0f, 0.0f, 1.25f, uTools.EaseType.easeInCubic, uTools.LoopStyle.Once);
			yield return wait(tweenAppha);
			GameObject.Destroy(gameObject);
		}
	}
}
