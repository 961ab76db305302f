/*
 * Shows a count badge with an optional format string and prefix, refreshing the text every frame
 * and hiding it at zero unless told otherwise. When a maximum is given, the count is clamped to it
 * and every assignment restarts two coroutines. One ramps wipeParam up and down between 0 and 1.
 * The other uses wipeParam to cross-fade from the normal panel to the max image while the count
 * stays at the maximum. setup sets the maximum before assigning the count, because the setter
 * reads it.
 */
namespace app.scene.maingame.common {
	using UnityEngine;
	using UnityEngine.UI;
	using System.Collections;

	//[memo]
	//ヘッダメニューのカウントビュー
	//メールとクエストのカウント表示
	public class CountView : Scene.Object {

		//MAX見たときの挙動あれこれ
		private static float TIME_MAX = 0.3f;	//拡大遷移待ち時間


		//ゲームオブジェクトprefab情報
		private static string prefabPath {
			get {
				return "Prefabs/Scene/MainGame/Common/CountView";
			}
		}

		//作成
		public static app.scene.maingame.common.CountView create(GameObject parent) {
			return briteren.framework.util.BehaviourEx.loadPrefabFromResources<app.scene.maingame.common.CountView>(
				prefabPath,
				parent
			);
		}

		//--[ 変数 ]-----------------------------------------------------

		//プレハブオブジェクトより引っ張ってくるもの

		//カウントビュー:全景
		[SerializeField]
		private UnityEngine.UI.Image _panel;

		//カウントビュー:文字列
		[SerializeField]
		private UnityEngine.UI.Text _countText;

		//カウントビュー:最大値表示
		[SerializeField]
		private UnityEngine.UI.Image _maxImage;

		//--内部変数
		private string _prefix = string.Empty;
		/// <summary>
		/// Null means no maximum, so no clamping and no max effect.
		/// </summary>
		private int?   _max = null;	//max(null条件追加)
		private int    _count = 0;	//表示数カウント
		private bool   _dispOnZero = false;
		private string _format = null;

		//--[ 変数 ]-----------------------------------------------------

		//カウント値取得
		public int count {
			get {
				return this._count;
			}
			set {
				//##最大値条件を満たしたとき、表示カウントを定形化する
				//最大値付きのとき
				if (this._max != null) {
					// With max 99, a value of 120 becomes 99 and -3 becomes 0; without a maximum,
					// negative values pass through unchanged.
					this._count = Mathf.Clamp(value, 0, (int)this._max);
				} else {
					this._count = value;
				}

				//最大値付きのとき
				if (this._max != null) {
					// Stopping first keeps repeated assignments from piling up effect loops, and
					// it also restarts the fade timing from zero. Below the maximum, the new max
					// effect only hides the max image and restores normal colors.
					this.StopAllCoroutines();
					this.StartCoroutine(this.updateLearpParameter());
					this.StartCoroutine(this.maxEffect());
				}
				//値を更新する
				this.update();
			}
		}

		// 初期化
		public app.scene.maingame.common.CountView setup(int value, int? max, bool dispOnZero = false) {

			//ゼロ時に表示されるかのフラグ
			this._dispOnZero = dispOnZero;

			//最大値の有無
			this._max = max;

			//値表示
			//プロパティを通して更新をかける
			this.count = value;

			return this;
		}

		//フォーマット指定
		public app.scene.maingame.common.CountView setupFormat(string format) {
			_format = format;
			return this;
		}

		//プレフィックス文字指定
		public app.scene.maingame.common.CountView setupPrefix(string prefix) {
			_prefix = prefix;
			return this;
		}

		//カウントビュー更新
		public void update() {
			//val
			string value = count.ToString();

			//フォーマット（表示桁･･･etc)
			if (!string.IsNullOrEmpty(this._format)) {
				// The format receives the raw int: with format {0:D2} and prefix x, a count of 5
				// shows x05.
				value = string.Format(this._format, this.count);
			}
			//プレフィックス
			value = this._prefix + value;

			//「カウント表示文字」を更新
			this._countText.text = value;

			//ゼロ時は表示フラグに従う
			bool visible = this._dispOnZero || this.count != 0;
			// Only the panel and the text follow the zero rule; the max image is left to the max
			// effect.
			this._panel.enabled = visible;
			this._countText.enabled = visible;
		}

		//更新
		public void Update() {
			// Re-renders every frame, so prefix or format changes appear on the next frame without
			// reassigning the count.
			this.update();
		}

		//最大値エフェクト
		private IEnumerator maxEffect() {

			Color col0 = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			Color col1 = new Color(1.0f, 1.0f, 1.0f, 0.0f);

			//強調表示を有効化 初期化
			this._maxImage.gameObject.SetActive(true);

			//最大値以上の間ループ
			while (this.count >= (int)this._max) {

				//最大値表示
				this._maxImage.color = Color.Lerp(col1, col0, this.wipeParam);

				//通常表示
				this._panel.color = Color.Lerp(col0, col1, this.wipeParam);
				this._countText.color = Color.Lerp(col0, col1, this.wipeParam);
				yield return null;
			}

			//強調表示を無効化
			this._maxImage.gameObject.SetActive(false);

			//通常表示の再初期化
			this._panel.color = col0;
			// Once the count drops below the maximum, the panel and text return to opaque white.
			this._countText.color = col0;
			yield return null;
		}

		//最大値エフェクト
		//経過値
		float m_WipeParam = 0.0f;
		/// <summary>
		/// Written by the ramp coroutine and read by the max effect each frame; 1 means the max
		/// image is fully shown and the panel and text are invisible.
		/// </summary>
		public float wipeParam {
			get {
				return this.m_WipeParam;
			}
			set {
				this.m_WipeParam = value;
			}
		}

		// learp パラメータ算出
		private IEnumerator updateLearpParameter() {

			//conf
			float time = 0.0f;
			bool mode = false;		//learpモード

			// Runs until StopAllCoroutines is called on the next count assignment.
			while (true) {

				//update learp param
				if (time > TIME_MAX) {
					time = 0.0f;
					mode = !mode;

					//1秒待機
					yield return this.wait(1.0f);
				}

				//補間値更新
				if (mode == false) {
					// With TIME_MAX 0.3, after 0.15 s the value is 0.5. Once time passes 0.3, the
					// direction flips and the last value holds for one second before ramping the
					// other way.
					this.wipeParam = time / TIME_MAX;
				} else {
					this.wipeParam = 1.0f - time / TIME_MAX;
				}

				//カウントアップ
				time += Time.deltaTime;
				yield return null;
			}
		}
	}
}
