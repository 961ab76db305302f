/*
 * A generic menu screen: setup sets the title on its layout and builds an Others MenuContent that
 * lists the given MenuItems. ToMenuItemConvertor uses it to open a submenu for each item that has
 * children.
 */
using UnityEngine;
using System.Collections.Generic;
using briteren.framework.util;

namespace app.scene.maingame.menu.others
{
	public class MenuItemMenu : app.scene.maingame.menu.Menu
	{
		public static MenuItemMenu create(GameObject parent)
		{
			return app.scene.maingame.menu.Menu.create<MenuItemMenu>(parent, "メニュー");
		}

		public MenuItemMenu setup(string title, string icon, List<MenuItem> menuItems)
		{
			layout
				.setupTitle(title, "icon_other_title_")
				.setupContent<MenuContent>
				(
					anchor =>
					{
						return MenuContent.create(anchor).setup(menuItems);
					}
				);
			return this;
		}
	}
}
