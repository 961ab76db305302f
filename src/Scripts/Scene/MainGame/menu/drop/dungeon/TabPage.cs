/*
 * Dungeon tab: builds one list row per dungeon award and reloads the menu when the number of
 * dungeon awards changes.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;
using briteren.framework.util;
using briteren.framework.ui;
using briteren.framework.ui.listView;
using briteren.framework.request;
using briteren.framework.resource;
using briteren.framework.validation;
using app.ui.dialog;
using app.data;

namespace app.scene.maingame.menu.drop.dungeon
{
    public class TabPage : app.scene.maingame.menu.drop.TabPage
    {
        public static string prefabPath {
            get {	return "Prefabs/Scene/MainGame/Menu/Drop/Dungeon/TabPage";	}
        }

        public static TabPage create( GameObject parent )
        {
            var page = parent.loadPrefabFromResources<TabPage>( prefabPath );
            page.SetActive( true );

            return	page;
        }

        public override void setupListItems()
        {
            var dungeons = DataInterface.dropAwardManager.dungeons();

            foreach( var dungeon in dungeons ) {
                var item = ListViewItem.create( listView.itemRoot ).setup( dungeon );
                item.SetActive( true );
            }

            // Sized after all rows exist, so the scrollbar matches the full list.
            listView.setupScrollbarSize();
            StartCoroutine( observe(
                () => {
                    // Compares the count of the first result with a fresh one; e.g. 4 rows against
                    // 3 awards after an exchange triggers a refresh within about 5 s. A swap that
                    // keeps the count is not detected.
                    return dungeons.Count() != DataInterface.dropAwardManager.dungeons().Count();
                }
            ) );
        }
    }
}
