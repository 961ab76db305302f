/*
 * Keeps the stack of open menus, with the last entry as the current one, and lets only one change
 * run at a time. Each change or back navigation is a ChangeMenu or BackMenu component added to
 * this GameObject. While one exists, GetComponent<Request<MenuManager>> finds it through the
 * shared base type, isBusy is true and new requests return null. Back navigation slides out and
 * destroys the current menu, then wraps the previous menu's slide-in in the radar overlay wipe.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using briteren.framework;
using briteren.framework.input;
using UnityEngine;

#endregion

namespace app.scene.maingame.menu
{
    public partial class MenuManager : Scene.Object
    {
        protected BlockingPanel _blockingPanel;
        /// <summary>
        /// slideOut with destroy is where a menu leaves this list.
        /// </summary>
        private readonly List<Menu> _menuStack = new List<Menu>();

        /// <summary>
        /// Created on first access as a child of this object.
        /// </summary>
        public BlockingPanel inputBlocking
        {
            get
            {
                if (_blockingPanel == null)
                {
                    _blockingPanel = BlockingPanel.create(gameObject);
                }

                return _blockingPanel;
            }
        }


        public Menu currentMenu
        {
            get { return _menuStack.Count == 0 ? null : _menuStack[_menuStack.Count - 1]; }
        }

        public Menu prevMenu
        {
            get
            {
                return _menuStack.Count < 2
                    ? null
                    : _menuStack[_menuStack.Count - 2];
            }
        }

        public bool isBusy
        {
            get
            {
                if (GetComponent<Request<MenuManager>>() != null)
                {
                    return true;
                }

                if (currentMenu != null && currentMenu.isBusy)
                {
                    return true;
                }

                return false;
            }
        }

        public ChangeMenu requestChangeMenu<TMenu>() where TMenu : Menu
        {
            return requestChangeMenu(typeof(TMenu));
        }

        public ChangeMenu requestChangeMenu(Type type)
        {
            var createFunc = MenuFactory.menuCreateFunction(type);
            return requestChangeMenu(createFunc);
        }

        /// <summary>
        /// Returns null with no side effects while a request is pending or the current menu is
        /// busy; otherwise the component runs changeMenu(func) and removes itself when done.
        /// </summary>
        public ChangeMenu requestChangeMenu(Func<GameObject, Menu> func)
        {
            if (GetComponent<Request<MenuManager>>() != null)
            {
                Debug.Log("Request Rejected!");
                return null;
            }

            if (currentMenu != null && currentMenu.isBusy)
            {
                Debug.Log("メニュー入力禁止: => メニュー変更無視");
                return null;
            }

            // Menu Chnage Request作成
            return gameObject.AddComponent<ChangeMenu>().setup(changeMenu(func));
        }


        /// <summary>
        /// Refused only when a request is pending, not when the current menu is busy.
        /// </summary>
        public BackMenu requestBackMenu()
        {
            if (GetComponent<Request<MenuManager>>() != null)
            {
                Debug.Log("Request Rejected!");
                return null;
            }

            return gameObject.AddComponent<BackMenu>().setup(backMenu());
        }


        private IEnumerator backMenu()
        {
            // The input lock covers the whole sequence; with fewer than two menus only the sound
            // plays.
            using (Managers.inputManager.inputLock(gameObject, 5))
            {
                if (currentMenu != null)
                {
                    Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.メニュー切り替え);
                }


                if (prevMenu != null)
                {
                    var slideOutMenu = currentMenu;
                    var slideInMenu = prevMenu;

                    // Order matters: removing the current menu from the stack first makes the
                    // previous one current again before it slides in.
                    yield return wait(slideOut(slideOutMenu, true));
                    yield return wait(beforeSlideIn(slideInMenu));
                    yield return wait(slideIn(slideInMenu));
                    yield return wait(afterSlideIn(slideInMenu));
                }
            }
        }

        private IEnumerator slideOut(Menu menu, bool destroy)
        {
            if (menu != null)
            {
                yield return wait(menu.close());
                menu.gameObject.SetActive(false);
                if (destroy)
                {
                    _menuStack.Remove(menu);
                    Destroy(menu.gameObject);
                }
            }

            yield return null;
        }

        /// <summary>
        /// A map.Menu target gets the reader objects shown and the wipe-end effect; any other menu
        /// gets the wipe-start effect.
        /// </summary>
        private IEnumerator beforeSlideIn(Menu menu)
        {
            if (menu is map.Menu)
            {
                scene.radar.showReaderObjects();
                scene.radar.radarOverlayEffect.SetActive(true);
                yield return StartCoroutine(scene.radar.radarOverlayEffect._WipeEnd());
            }
            else
            {
                scene.radar.radarOverlayEffect.SetActive(true);
                yield return StartCoroutine(scene.radar.radarOverlayEffect._WipeStart());
            }

            yield return null;
        }

        private IEnumerator slideIn(Menu menu)
        {
            menu.gameObject.SetActive(true);
            yield return wait(menu.open());
        }

        /// <summary>
        /// Hides the reader objects for non-map menus and always turns off the overlay that
        /// beforeSlideIn turned on.
        /// </summary>
        protected IEnumerator afterSlideIn(Menu menu)
        {
            if (menu is map.Menu == false)
            {
                scene.radar.hideReaderObjects();
            }

            scene.radar.radarOverlayEffect.SetActive(false);

            yield return null;
        }

        /// <summary>
        /// Busy menus ignore the key; an ITopLevelMenu plays the cancel sound and opens
        /// タイトルに戻る確認ダイアログ, and any other menu gets back().
        /// </summary>
        public void onBackKey()
        {
            if (currentMenu != null)
            {
                if (currentMenu.isBusy)
                {
                    Debug.Log("メニュー入力禁止: => バックキー無視");
                    return;
                }

                if (currentMenu is ITopLevelMenu)
                {
                    Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.キャンセル);
                    app.ui.dialog.タイトルに戻る確認ダイアログ.create()
                        .setup();
                }
                else
                {
                    Debug.Log("バックキー処理: メニューに伝達");
                    currentMenu.back();
                }
            }
        }
    }
}
