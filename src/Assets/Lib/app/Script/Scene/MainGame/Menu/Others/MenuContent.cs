/*
 * Fills the Others menu panel: setup creates a list view under _listViewAnchor and adds one
 * ListViewItem for each MenuItem, passing along the item's name and action.
 */
using UnityEngine;
using System.Collections.Generic;
using briteren.framework.util;

namespace app.scene.maingame.menu.others
{
	public class MenuContent : app.scene.maingame.menu.MenuContent
	{
		//==============================================================
		// Serialize field
		//==============================================================
		[SerializeField] GameObject _listViewAnchor;

		public static string prefabPath
		{
			get{return "Prefabs/Scene/MainGame/Menu/Others/MenuContent";}
		}

		public static MenuContent create(GameObject parent)
		{
			return CoroutineBehaviour.loadPrefabFromResources<MenuContent>(parent, prefabPath);
		}

		public MenuContent setup(List<MenuItem> menuItems)
		{
			app.ui.parts.listView.ListView listView = app.ui.parts.listView.ListView.create(_listViewAnchor);

			foreach(MenuItem menuItem in menuItems)
			{
				// Items named デバッグ are never shown; the scrollbar is sized after all rows have
				// been added.
				if(menuItem.name == "デバッグ")
				{
					continue;
				}

				ListViewItem.create(listView.itemRoot)
					.setup(menuItem.name, menuItem.action);
			}

			listView.setupScrollbarSize();

			return this;
		}
	}
}
