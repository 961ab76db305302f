/*
 * Holds the drop menu's tab pages and decides which one is in front. setup builds the wallpaper,
 * dungeon and monster pages under the back anchor and registers each under its own type. It then
 * selects a starting page through currentTabPageType. Switching pages moves page objects between
 * the two anchors and calls onBackPage or onFrontPage on each page that moves.
 */
using briteren.framework;
using briteren.framework.util;
using System;
using System.Collections.Generic;
using UnityEngine;
using app.scene.maingame.menu.drop.wallpaper;
using app.scene.maingame.menu.drop.dungeon;

namespace app.scene.maingame.menu.drop
{
    public class TabPages : Scene.Object
    {
        [SerializeField] GameObject _currentPageAnchor;
        [SerializeField] GameObject _backPagesAnchor;
        TabPage _currentTabPage;
        /// <summary>
        /// Keyed by the concrete page class, so a Type passed to currentTabPageType must be one of
        /// the three registered in setup.
        /// </summary>
        Dictionary<Type, TabPage> _tabPages = new Dictionary<Type, TabPage>();

        public static string prefabPath { get { return "Prefabs/Scene/MainGame/Menu/Drop/TabPages"; } }

        public static TabPages create(GameObject parent)
        {
            return BehaviourEx.loadPrefabFromResources<TabPages>(prefabPath, parent);
        }

        /// <summary>
        /// When no type is given, the wallpaper page starts in front.
        /// </summary>
        public TabPages setup(Type tabPageType = null)
        {
            _tabPages[typeof(wallpaper.TabPage)] = wallpaper.TabPage.create(_backPagesAnchor).setup(this);
            _tabPages[typeof(dungeon.TabPage)] = dungeon.TabPage.create(_backPagesAnchor).setup(this);
            _tabPages[typeof(monster.TabPage)] = monster.TabPage.create(_backPagesAnchor).setup(this);

            if (tabPageType != null)
            {
                currentTabPageType = tabPageType;
            }
            else
            {
                currentTabPageType = typeof(wallpaper.TabPage);
            }

            return this;
        }

        public void setCurrentPage(TabPage target)
        {
            Debug.Log("タブが選択されました。 " + target.GetType().FullName);
            // Choosing the page that is already in front does nothing: no sound and no callbacks.
            if (_currentTabPage != target)
            {
                // The switch sound plays only when a page was already showing, so the first
                // selection made during setup is silent.
                if (_currentTabPage != null)
                {
                    Managers.soundManager.requestPlay(sound.SoundResourcesList.Type.縮尺切り替え);
                }

                // Every page found under the front anchor is sent back, not just _currentTabPage,
                // so the front anchor holds only the target afterwards.
                var tabPages = _currentPageAnchor.GetComponentsInChildren<TabPage>();
                foreach (var tabPage in tabPages)
                {
                    tabPage.transform.SetParent(_backPagesAnchor.transform);
                    tabPage.onBackPage();
                }
                target.transform.SetParent(_currentPageAnchor.transform);
                target.onFrontPage();
                _currentTabPage = target;
            }
        }

        /// <summary>
        /// Read this only after setup, since _currentTabPage is null until a page has been
        /// selected; setting a type that setup did not register throws from the dictionary lookup.
        /// </summary>
        public Type currentTabPageType
        {
            get
            {
                return _currentTabPage.GetType();
            }
            set
            {
                setCurrentPage(_tabPages[value]);
            }
        }
    }
}
