/*
 * Menu for code scanning. setup names the layout and sets its translated title and icon. It then
 * passes MenuContent.prefabPath with a callback that runs setup on the content, which starts the
 * camera and QR decoder.
 */
using UnityEngine;
using app.ui.parts.textView;
using app.ui.common;
using app.ui.parts.listView;
using briteren.framework.util;
using briteren.framework;

namespace app.scene.maingame.menu.codeScan
{
    public class Menu : maingame.menu.Menu
    {

        public static Menu create(GameObject parent)
        {
            return create<Menu>(parent, "コードスキャン");
        }

        public Menu setup()
        {

            layout.setupName("メニュー").setupTitle(Messages.GetMessage("コードスキャン"), "icon_qr_title_").
                setupContent<MenuContent>(MenuContent.prefabPath, (content) =>
                {
                    content.setup();
                });

            return this;
        }
    }
}
