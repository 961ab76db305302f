/*
 * Turns bootstrap prpad ListItems into MenuItems in the same order. When tapped, an item with
 * children opens a MenuItemMenu of its converted children, which are converted at tap time. An
 * item without children gets its action from its link.
 */
using System;
using System.Collections.Generic;
using app.data;
using briteren.framework;
using briteren.framework.util;

namespace app.scene.maingame.menu.others
{
	public static class ToMenuItemConvertor
	{
		public static List<MenuItem> convert(List<app.data.bootstrap.prpad.ListItem> items)
		{
			List<MenuItem> result = new List<MenuItem>();
			foreach(app.data.bootstrap.prpad.ListItem item in items)
			{
				result.Add(convert(item));
			}
			return result;
		}

		public static MenuItem convert(app.data.bootstrap.prpad.ListItem item)
		{
			MenuItem menuItem = new MenuItem();
			menuItem.name = item.name;
			// This default is replaced below when the item has children.
			menuItem.action = () => selectAction(item.link).Invoke(item.param);
			if(item.children != null && item.children.Count > 0)
			{
				menuItem.action = () =>
				{
					Scene scene = Managers.sceneManager.currentScene as Scene;
					if(scene != null)
					{
						scene.menuManager.requestChangeMenu((menuRoot) =>
						{
							return MenuItemMenu.create(menuRoot)
								.setup(
									item.name,
									null,
									convert(item.children));
						});
					}
				};
			}

			return menuItem;
		}

		static Action<string> selectAction(string action)
		{
			if(string.IsNullOrEmpty(action))return param => {};
			if(action.Contains("ihttp://") || action.Contains("http://") || action.Contains("https://"))return param => {Framework.OpenURL(action, true);};
			return MenuActions.find(action);
		}
	}
}
