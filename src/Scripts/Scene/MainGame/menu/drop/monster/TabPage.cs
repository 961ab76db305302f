/*
 * Monster tab: builds one row per monster award, hides rows whose award is disabled, and reloads
 * the menu when the number of monster awards changes.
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

namespace app.scene.maingame.menu.drop.monster
{
    public class TabPage : app.scene.maingame.menu.drop.TabPage
    {
        public static string prefabPath {
            get {	return "Prefabs/Scene/MainGame/Menu/Drop/Monster/TabPage";	}
        }

        public static TabPage create( GameObject parent )
        {
            var page = parent.loadPrefabFromResources<TabPage>( prefabPath );
            page.SetActive( true );

            return	page;
        }

        public override void setupListItems()
        {
            var monsters = DataInterface.dropAwardManager.monsters();

            foreach( var monster in monsters ) {
                var listViewItem = ListViewItem.create( listView.itemRoot ).setup( monster );
                listViewItem.SetActive( true );
                // update hides the row at once if its award is not enabled, since setup always
                // activates it.
                listViewItem.update();
            }

            listView.setupScrollbarSize();
            StartCoroutine( observe(
                () => {
                    // As on the dungeon tab, only a change in count, e.g. from 5 to 4, triggers
                    // the refresh.
                    return monsters.Count() != DataInterface.dropAwardManager.monsters().Count();
                }
            ) );
        }
    }
}
