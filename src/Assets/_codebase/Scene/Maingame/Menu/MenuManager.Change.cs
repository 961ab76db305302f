/*
 * Coroutine that swaps the shown menu while input is locked. It plays the slide sound, builds the
 * new menu through func, slides the current menu out, pushes the new one onto _menuStack, and then
 * runs the before, slide-in and after steps in order. A top-level menu first removes every other
 * stacked menu; any other menu gets a back button instead.
 */
#region

using System;
using System.Collections;
using briteren.framework;
using UnityEngine;

#endregion

namespace app.scene.maingame.menu
{
    public partial class MenuManager
    {
        // メニュー変更: 最上位のメニューなら積まれたメニューを全て入れ替え、それ以外なら戻るボタン付きで上に積む
        public IEnumerator changeMenu(Func<GameObject, Menu> func)
        {
            // The lock covers every yield below and is released only after afterSlideIn ends.
            using (Managers.inputManager.inputLock(gameObject, 5))
            {
                Managers.soundManager.requestPlay(app.sound.SoundResourcesList.Type.メニュースライドイン);

                var slideOutMenu = currentMenu;
                var slideInMenu = func(gameObject);
                slideInMenu.setupInitialPosition();

                if (slideInMenu is ITopLevelMenu)
                {
                    // ToArray copies the stack so entries can be removed while looping; the
                    // outgoing menu is skipped so it can still run its slide-out.
                    foreach (var menu in _menuStack.ToArray())
                    {
                        if (menu != slideOutMenu)
                        {
                            _menuStack.Remove(menu);
                            menu.destroy();
                        }
                    }

                    yield return wait(slideOut(slideOutMenu, true));
                }
                else
                {
                    yield return wait(slideOut(slideOutMenu, false));
                    // The back button is set up only after the old menu has finished sliding out.
                    slideInMenu.setupBackButton();
                }

                // The new menu is pushed before its slide-in steps run, so it is already on the
                // stack while they run.
                _menuStack.Add(slideInMenu);

                yield return wait(beforeSlideIn(slideInMenu));
                yield return wait(slideIn(slideInMenu));
                yield return wait(afterSlideIn(slideInMenu));
            }
        }
    }
}
