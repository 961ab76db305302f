/*
 * Party edit menu. create registers it under the "モンスター" key, and setup sets the title and icon
 * and loads the party edit MenuContent. onStartClose is overridden with an empty body, so nothing
 * runs here when closing starts and no base implementation is called.
 */
using UnityEngine;

using uTools;
using briteren.framework;
using briteren.framework.util;
using app.scene.maingame.menu;

using app.ui.dialog;
using app.ui.dialog.parts;
using app.ui.parts;

namespace app.scene.maingame.menu.battle.partyEdit
{
	public class Menu : app.scene.maingame.menu.Menu
	{
		public static Menu create(GameObject parent)
		{
			return Menu.create<Menu>(parent, "モンスター");
		}

		public Menu setup()
		{
			layout.setupTitle(Messages.GetMessage("モンスター"), "icon_treasure_title_")
				.setupContent<MenuContent>(anchor => {
					return MenuContent.create(anchor).setup();
				});

			return this;
		}

		public override void onStartClose()
		{
		}
	}
}
