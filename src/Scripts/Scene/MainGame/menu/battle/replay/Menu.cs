/*
 * Replay menu. create passes its title string to the base create. setup gives the layout a
 * translated title and an icon name, plus a factory that creates the replay MenuContent under the
 * anchor and runs its setup.
 */
using UnityEngine.UI;
using briteren.framework.util;
using app.ui.parts.progress;
using UnityEngine;
using app.ui.parts.imageView;
using app.ui.common;

namespace app.scene.maingame.menu.battle.replay
{
    public class Menu : maingame.menu.Menu
    {
        public static Menu create(GameObject parent)
        {
            return create<Menu>(parent, "リプレイ");
        }

        public Menu setup()
        {
            layout.setupTitle(Messages.GetMessage("リプレイ"), "icon_treasure_title_").
                setupContent<MenuContent>((anchor) => {
                    return MenuContent.create(anchor).setup();
                });

            return this;
        }

    }
}
