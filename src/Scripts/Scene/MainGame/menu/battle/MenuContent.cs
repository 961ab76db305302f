/*
 * Builds the battle menu's button list. setup makes five Data entries, each with a title and an
 * action from one of the factory methods below, and lists them vertically with a 12-unit margin.
 * Pressing a row runs its action, which asks the scene's menuManager to switch to the party edit,
 * code scan, battle ready or achievement menu.
 */
using UnityEngine;
using briteren.framework;
using app.ui.parts;
using app.ui.parts.listView;
using app.data;

using app.web.api;

using UniRx;

namespace app.scene.maingame.menu.battle
{
	public class MenuContent : app.scene.maingame.menu.MenuContent
	{
		public static string prefabPath {get {return "Prefabs/Scene/MainGame/Menu/Battle/MenuContent"; }}

		public static MenuContent create(GameObject parent)
		{
			return MenuContent.loadPrefabFromResources<MenuContent>(prefabPath, parent);
		}

		[SerializeField]
		GameObject _listViewAnchor;

		public MenuContent setup()
		{
			// The array order is the display order of the rows.
			var dataList = new ListViewItem.Data[]
			{
				new ListViewItem.Data() { title = "モンスター",iconImagePath = string.Empty,action = onSelectMonsterButton()},		//  モンスター選択メニュー
				new ListViewItem.Data() { title = "ガチャ",iconImagePath = string.Empty,action = onSelectLotteryButton()},			// ガチャページ
				new ListViewItem.Data() { title = "コードスキャン",iconImagePath = string.Empty,action = onSelectCodeScanButton()},	// メニュー5コードスキャンへ
				new ListViewItem.Data() { title = "対戦準備",iconImagePath = string.Empty,action = onSelectSortieButton()},			// 出撃画面へ
				new ListViewItem.Data() { title = "達成報酬",iconImagePath = string.Empty,action = onSelectAchievementButton()},	// メニュー9達成報酬へ
			};

			var listView = ListViewEx.create(_listViewAnchor);
			listView.setupDirectionAndMargin(ListViewEx.Direction.Vertical, 12.0f);
			listView.setupContent(itemRoot => 
			{
				foreach (var data in dataList)
				{
					// Each row is created under the itemRoot passed to the callback.
					var listViewItem = ListViewItem.create(itemRoot).setup(data);
				}
			}, needsAdjustItemSize: false);

			return this;
		}

		// 各ボタンリアクション
		// モンスター選択メニュー
		public System.Action onSelectMonsterButton()
		{
			// Each factory returns a new closure, so the menu change happens only when the row is
			// pressed, not during setup.
			return () =>
			{
				scene.menuManager.requestChangeMenu<app.scene.maingame.menu.battle.partyEdit.Menu>();
			};
		}

		// ガチャページ
		public System.Action onSelectLotteryButton()
		{
			return () =>
			{
			};
		}

		// メニュー5コードスキャンへ
		public System.Action onSelectCodeScanButton()
		{
			return () =>
			{
				scene.menuManager.requestChangeMenu<app.scene.maingame.menu.codeScan.Menu>();
			};
		}

		// 出撃画面へ
		public System.Action onSelectSortieButton()
		{
			return () =>
			{
				scene.menuManager.requestChangeMenu<app.scene.maingame.menu.battle.ready.Menu>();
			};
		}

		// メニュー9達成報酬へ
		public System.Action onSelectAchievementButton()
		{
			return () =>
			{
				scene.menuManager.requestChangeMenu<app.scene.maingame.menu.achievement.Menu>();
			};
		}
	}
}
