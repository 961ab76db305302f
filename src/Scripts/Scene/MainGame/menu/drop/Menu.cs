/*
 * Top-level drop menu: setup sets the title and builds a MenuContent, optionally opening a given
 * tab type. onReflesh remembers the current tab type, destroys the content and rebuilds it, so the
 * refreshed menu reopens on the same tab.
 */
using System;
using UnityEngine;
using briteren.framework.util;
using briteren.framework.ui;
using app.data;

namespace app.scene.maingame.menu.drop
{
	public class Menu : app.scene.maingame.menu.Menu, ITopLevelMenu
	{
		public static Menu create( GameObject parent )
		{
			return	app.scene.maingame.menu.Menu.create<Menu>( parent, "ドロップ" );
		}

		public Menu setup( Type tabPageType = null )
		{
			layout
			.setupTitle( Messages.GetMessage( "ドロップ" ) , "icon_drop_title_" )
			.setupContent<MenuContent>(
				( anchor ) => {
					return	MenuContent.create( anchor ).setup( tabPageType );
				}
			);

			return	this;
		}

		public override void onReflesh()
		{
			Type tabPageType = layout.content<MenuContent>().tabPages.currentTabPageType;

			layout.destroyContent();

			layout.setupContent<MenuContent>(
				( anchor ) => {
					return	MenuContent.create( anchor ).setup( tabPageType );
				}
			);
		}
	}
}
