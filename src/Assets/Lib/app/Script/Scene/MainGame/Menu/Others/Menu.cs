/*
 * The top-level Others menu: setup converts the prpad.other items from settings into MenuItems and
 * shows them under the その他 title.
 */
using UnityEngine;
using briteren.framework.util;

namespace app.scene.maingame.menu.others
{
	public class Menu : MenuItemMenu, ITopLevelMenu
	{
		public static Menu create(GameObject parent)
		{
			return app.scene.maingame.menu.Menu.create<Menu>(parent, "その他");
		}

		public Menu setup()
		{
			var menuItems = ToMenuItemConvertor.convert(app.data.DataInterface.setting.prpad.other);
			setup(Messages.GetMessage("その他"), "icon_other_title_", menuItems);
			return this;
		}
	}
}
