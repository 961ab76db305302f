/*
 * Top-level neighbor menu whose layout shows the neighbor list. onSearch, onUse and onUnuse each
 * add a Serach, Use or Unuse request component here, start it and add it to inputBlocking.locks;
 * list rows call onUse and onUnuse with themselves.
 */
using app.scene.maingame.menu.neighbor.request;
using UnityEngine;
using UnityEngine.UI;

namespace app.scene.maingame.menu.neighbor
{
    public class Menu : app.scene.maingame.menu.Menu, ITopLevelMenu
    {
        public static Menu create(GameObject parent)
        {
            return create<Menu>(parent, "ちかくの人");
        }

        /// <summary>
        /// Destroys any earlier layout component first, then sets the title with the neighbor icon
        /// and builds the list content.
        /// </summary>
        public Menu setup()
        {
            if(_layout != null)
                Destroy(_layout);

            layout.setupTitle(Messages.GetMessage("助っ人"), "icon_neighbor_title_")
                .setupContent<MenuContent>(anchor => MenuContent.create(anchor).setup());

            return this;
        }



        public void onSearch()
        {
            var request = gameObject.AddComponent<app.scene.maingame.menu.neighbor.request.Serach>().setup().start();
            inputBlocking.locks.add(request);
        }



        public void onUse(ListViewItem listViewItem)
        {
            var request = gameObject.AddComponent<app.scene.maingame.menu.neighbor.request.Use>().setup(listViewItem).start();
            inputBlocking.locks.add(request);
        }




        public void onUnuse(ListViewItem listViewItem)
        {
            var request = gameObject.AddComponent<app.scene.maingame.menu.neighbor.request.Unuse>().setup(listViewItem).start();
            inputBlocking.locks.add(request);
        }

        /// <summary>
        /// Rebuilds the list by destroying the current content and creating a new one the same way
        /// as setup.
        /// </summary>
        public override void onReflesh()
        {
            layout.destroyContent();
            layout.setupContent<MenuContent>(anchor => MenuContent.create(anchor).setup());
        }
    }
}
