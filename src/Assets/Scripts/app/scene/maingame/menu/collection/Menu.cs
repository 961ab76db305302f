/*
 * Top-level collection menu whose layout gets a localized title and a MenuContent body; onReflesh
 * destroys that body and builds a fresh one so the book reflects current collection data.
 */
using app.ui.dialog;
using briteren.framework.util;
using UnityEngine;

namespace app.scene.maingame.menu.collection
{
	public class Menu : app.scene.maingame.menu.Menu, ITopLevelMenu
	{
		public static Menu create(GameObject parent)
		{
			return create<Menu>(parent, "コレクション");
		}

		public Menu setup()
		{
			layout.setupTitle(Messages.GetMessage("コレクション"), "icon_col_title_").setupContent<MenuContent>((GameObject anchor) => MenuContent.create(anchor).setup());
			return this;
		}

		public override void onReflesh()
		{
			layout.destroyContent();
			layout.setupContent<MenuContent>((GameObject anchor) => MenuContent.create(anchor).setup());
		}
	}
}
