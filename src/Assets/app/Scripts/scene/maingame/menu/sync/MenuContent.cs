/*
 * Loads the sync menu's content from its prefab. setup starts a coroutine that waits and then
 * selects the map menu button in the footer's menu bar. The object must be active when setup is
 * called, because setup starts a coroutine.
 */
namespace app.scene.maingame.menu.sync
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;

	using app.data;
	using app.data.treasure;
	using app.data.treasure.award;
	using app.sound;
	using app.common;
	using app.ui.parts.listView;
	using app.web;

	using briteren.framework.util;
	using briteren.framework.resource;
    using briteren.framework.error;

    /*
     * データダウンロードのメニュー内容
     */
    public class MenuContent : menu.MenuContent
	{
        /*
         * プレハブパス
         */
        public static string prefabPath
        {
            get
            {
                return "Prefabs/Scene/MainGame/Menu/Sync/MenuContent";
            }
        }

        /*
         * プレハブからインスタンスを生成する
         */
        public static MenuContent create(GameObject parent)
		{
			return loadPrefabFromResources<MenuContent>(prefabPath, parent);
		}

        /*
         * 初期化
         */
        public MenuContent setup()
		{
            StartCoroutine(download());
			return this;
		}

		/*
		 * 待機後、マップメニューボタンを選択状態にする
		 */
		public IEnumerator download()
		{
            // The wait is fixed at 10.0f and depends on nothing else in this class. The footer's
            // map button is selected only after the wait ends.
            yield return this.wait(10.0f);
            scene.footer.menuBar.マップメニューボタンを選択状態にする();
        }
	}
}
