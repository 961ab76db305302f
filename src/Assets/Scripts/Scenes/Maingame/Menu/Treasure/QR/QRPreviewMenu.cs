/*
 * Builds the 取得コード一覧 menu: it sets a title with a treasure icon, and its content area holds a
 * MenuContent made by create and then setup.
 */
using UnityEngine;
using app.sound;
 
namespace app.scene.maingame.menu.treasure.qr
{
    public class Menu : app.scene.maingame.menu.Menu
    {
        public static Menu create(GameObject parent) {
            return create<Menu>(parent, "取得コード一覧");
        }
		
		public Menu setup() {
			
			layout.setupTitle(Messages.GetMessage("取得コード一覧"), "icon_treasure_title_")
			.setupContent<MenuContent>(
				anchor => 
					MenuContent.create(anchor).setup());
            return this;
        }
    }
}
