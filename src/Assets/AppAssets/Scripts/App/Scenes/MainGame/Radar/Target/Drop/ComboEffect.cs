/*
 * Shows the floating combo counter above a collected drop. Load picks a prefab by combo size, and
 * Setup ties the effect's life to the drop, places it over the drop's screen position and assigns
 * digit sprites. The count is stored after Setup, but Start reads it later, so the value is set by
 * the time the animation starts. Start holds the effect for about a second, then grows it and
 * fades every image before destroying the object.
 */
namespace app.scene.maingame.radar.target.drop {

	using System;
	using System.Collections;
	using UnityEngine;
	using UnityEngine.UI;
	using UniRx;
	using UniRx.Triggers;
	using briteren.framework.util;
	using briteren.framework.util.tween;
	using app.data.product;

	public class ComboEffect : Scene.Object {

		private static float TIME_MAX	= 0.25f;


		[SerializeField]
		private GameObject m_Root;

		[SerializeField]
		private Image m_Combo;
		private int m_ComboNum;

		[SerializeField]
		private Image[] m_Images = new Image[2];


		// コンボエフェクトの読み込み
		public static ComboEffect Load(int comboCount, GameObject drop, GameObject parent) {
			// Counts of 10 or more use the two-digit prefab; for example 12 loads Combo2 and 7
			// loads Combo1.
			string prefabName = comboCount >= 10 ? "Combo2" : "Combo1";
			GameObject com = BehaviourEx.loadPrefabFromResources(Scene.RadarTargetPrefabDirectory + "/Drop/" + prefabName, parent);
			ComboEffect instance = com.GetComponent<ComboEffect>();
			instance.Setup(drop, comboCount);
			instance.m_ComboNum = comboCount;
			return instance;
		}

		// 座標等の初期化
		public void Setup (GameObject drop, int comboCount) {
			// If the drop is destroyed first, the effect stops its coroutines and destroys itself.
			// AddTo(gameObject) ends the subscription when the effect is destroyed.
			drop
			.OnDestroyAsObservable()
			.Subscribe(_ => {
				if(gameObject != null) {
					this.StopAllCoroutines();
					GameObject.Destroy(gameObject);
				}
			})
			.AddTo(gameObject);

			ViewManager.instance.dropGettingLocks.get(gameObject);

			Vector3 dropPos = scene.sceneSetting.mainCamera.WorldToScreenPoint(drop.transform.position);
			// Converts the screen pixel position to a centred UI position. For example x = 810 on
			// a 1080-wide screen gives (0.75 - 0.5) = 0.25 times ScreenSize.x; y is also lifted by
			// 64 so the number sits above the drop.
			dropPos.x = (dropPos.x / Screen.width  - 0.5f) * ScreenSize.screenSize.x;
			dropPos.y = (dropPos.y / Screen.height - 0.5f) * ScreenSize.screenSize.y + 64.0f;
			dropPos.z = 0;
			transform.localPosition = dropPos;


			// Clamped to 99 so the count always fits the two digit images.
			if(comboCount > 99){
				comboCount = 99;
			}

			string img_name = string.Empty;
			string img_end = string.Empty;

			// At the bonus threshold the label and the digits switch to the bonus sprite set; the
			// normal digit names carry a trailing "_".
			if (comboCount >= Define.COMBO_BONUS_START_COUNT) {
				m_Combo.sprite = uGUIHelper.GetSprite("Atlas_menu","combo_8");
				img_name = "num_bonus_";
			} else {
				m_Combo.sprite = uGUIHelper.GetSprite("Atlas_menu","combo_");
				img_name = "num_combo_";
				img_end = "_";
			}

			// Splits the count into tens and ones; 57 gives sprites for 5 and 7. Below 10 only the
			// first image is set, and the second keeps its prefab sprite.
			if(comboCount >= 10) {
				m_Images[0].sprite = uGUIHelper.GetSprite("Atlas_menu",img_name + ( comboCount / 10 % 10 ) + img_end);
				m_Images[1].sprite = uGUIHelper.GetSprite("Atlas_menu",img_name + ( comboCount % 10 ) + img_end);
			}
			else {
				m_Images[0].sprite = uGUIHelper.GetSprite("Atlas_menu", img_name + ( comboCount % 10 ) + img_end);
			}
		}

		// アニメ
		private IEnumerator Start() {
			Vector3 staScale = (m_ComboNum < Define.COMBO_BONUS_START_COUNT) ? Vector3.one * 1.0f : Vector3.one * 1.25f;
			m_Root.transform.localScale = staScale;
			
			// Holds the starting scale for about one second of frame time before the fade begins.
			float time = 0.0f;
			while( time <= 1.0f ){
				time += Time.deltaTime;
				yield return null;
			}
			
			Vector3 endScale = (m_ComboNum < Define.COMBO_BONUS_START_COUNT) ? Vector3.one * 1.25f : Vector3.one * 1.4f;
			m_Root.tweenController().TweenScale(staScale, endScale, TIME_MAX, uTools.EaseType.linear, uTools.LoopStyle.Once);
			
			for( int cnt=0; cnt<m_Images.Length ; cnt++ ){
				m_Images[cnt].gameObject.tweenController().TweenAlpha(1.0f, 0.0f, TIME_MAX, uTools.EaseType.linear, uTools.LoopStyle.Once);
			}
			// Waits only on the label fade, which runs for the same TIME_MAX as the digit fades,
			// then destroys the object 0.1 s later.
			yield return wait( m_Combo.gameObject.tweenController().TweenAlpha(1.0f, 0.0f, TIME_MAX, uTools.EaseType.linear, uTools.LoopStyle.Once) );
			GameObject.Destroy(gameObject, 0.1f);
		}
	}
}
