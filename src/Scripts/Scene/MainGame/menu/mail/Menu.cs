/*
 * Mail menu screen. It sets up the title and a MenuContent list, and starts the Read, Delete and
 * ReceiveItem requests for a row. Each request is added as a component on the row's GameObject,
 * started, and then passed to inputBlocking.locks.get.
 */
using briteren.framework.util;
using UnityEngine;
using app.scene.maingame.menu.mail.request;

namespace app.scene.maingame.menu.mail
{
    public class Menu : app.scene.maingame.menu.Menu
    {
        public static new Menu create(GameObject parent)
        {
            return app.scene.maingame.menu.Menu.create<Menu>(parent, "メール");
        }

        public Menu setup()
        {
            layout.setupTitle(Messages.GetMessage("メール"), "icon_mail_title_").setupContent<MenuContent>((anchor) =>
            {
                return MenuContent.create(anchor).setup(this);
            });
            return this;

        }

        public void onRead(ListViewItem listViewItem)
        {
            var request = listViewItem.gameObject.AddComponent<Read>().setup(listViewItem).start();
            // The request component shares the row's GameObject, so destroying the row also
            // removes the request.
            inputBlocking.locks.get(request);
        }
        public void onDelete(ListViewItem listViewItem)
        {
            var request = listViewItem.gameObject.AddComponent<Delete>().setup(listViewItem).start();
            inputBlocking.locks.get(request);
        }
        public void onReceiveItem(ListViewItem listViewItem)
        {
            var request = listViewItem.gameObject.AddComponent<ReceiveItem>().setup(listViewItem).start();
            inputBlocking.locks.get(request);
        }
    }
}
