/*
 * Loads the combo log view prefab from Resources under a given parent; setup does nothing but
 * return the same instance so calls can be chained.
 */
namespace app.scene.maingame.common {
	using UnityEngine;

	// バトル中, 汎用ログ表示画面
	public class ComboLogView : Scene.Object {
		public static string prefabPath {
			get {
				return "Prefabs/Scene/MainGame/Common/ComboLogView";
			}
		}

		// Viewを作成
		public static app.scene.maingame.common.ComboLogView create(GameObject parent) {
			return briteren.framework.util.BehaviourEx.loadPrefabFromResources<app.scene.maingame.common.ComboLogView>(
				prefabPath,
				parent
			);
		}

		// セットアップ
		public app.scene.maingame.common.ComboLogView setup() {
			return this;
		}
	}
}
