/*
 * Achievement menu. create registers it under the "達成報酬" key, and setup sets the localized title
 * and icon and loads a MenuContent into the layout, which fetches and lists the achievements.
 */
using UnityEngine;

using uTools;
using briteren.framework;
using briteren.framework.util;
using app.scene.maingame.menu;

using app.ui.dialog;
using app.ui.dialog.parts;
using app.ui.parts;

namespace app.scene.maingame.menu.achievement
{
	public class Menu : app.scene.maingame.menu.Menu
	{

		public static Menu create(GameObject parent)
		{
			return Menu.create<Menu>(parent, "達成報酬");
		}

		public Menu setup()
		{
			layout.setupTitle(Messages.GetMessage("達成報酬"), "icon_achievement_title_")
				.setupContent<MenuContent>(anchor => {
					return MenuContent.create(anchor).setup();
				});
	
			return this;
		}
	}
}
