/*
 * Wallpaper tab of the drop menu: one list entry per wallpaper award from the drop award manager.
 */
using app.data;
using app.data.drop;
using app.data.drop.award;
using app.scene.maingame.menu.drop.wallpaper;
using app.ui.dialog;
using System.Linq;
using UnityEngine;

namespace app.scene.maingame.menu.drop.wallpaper
{
    public class TabPage : app.scene.maingame.menu.drop.TabPage
    {
        public static string prefabPath { get { return "Prefabs/Scene/MainGame/Menu/Drop/Wallpaper/TabPage"; } }

        public static TabPage create(GameObject parent)
        {
            TabPage p = briteren.framework.util.BehaviourEx.loadPrefabFromResources<TabPage>(prefabPath, parent);
            p.SetActive(true);
            return p;
        }

        public override void setupListItems()
        {
            var wallpapers = DataInterface.dropAwardManager.wallpapers();

            foreach (var wallpaper in wallpapers)
            {
                var item = ListViewItem.create(listView.itemRoot).setup(wallpaper);
                item.SetActive(true);
            }

            listView.setupScrollbarSize();

            // The predicate compares the number of items built here with a fresh count from the
            // manager, so it becomes true when a wallpaper is added or removed.
            StartCoroutine(observe(() =>
            {
                return wallpapers.Count() != DataInterface.dropAwardManager.wallpapers().Count();
            }));
        }
    }
}
