/*
 * Loads the main-game body prefab under a parent, calls SetActive(true) on it and returns it;
 * menuManager hands out the MenuManager assigned in the prefab, asserting that it is set.
 */
namespace app.scene.maingame.body {
	using UnityEngine;

	public class Body : Scene.Object {
		public static string prefabPath {
			get {
				return "Prefabs/Scene/MainGame/Body/Body";
			}
		}

		[SerializeField]private app.scene.maingame.menu.MenuManager _menuManager;

		// MenuManager取得
		public app.scene.maingame.menu.MenuManager menuManager {
			get {
				// Debug.Assert only reports in builds with assertions enabled; otherwise a missing
				// reference is returned as null.
				Debug.Assert(this._menuManager != null);
				return this._menuManager;
			}
		}

		// Bodyを作成する
		public static app.scene.maingame.body.Body create(GameObject parent) {
			var body = briteren.framework.util.BehaviourEx.loadPrefabFromResources<app.scene.maingame.body.Body>(
				prefabPath,
				parent
			);

			body.SetActive(true);

			return body;
		}
		// セットアップ
		public app.scene.maingame.body.Body setup() {
			return this;
		}
	}
}
