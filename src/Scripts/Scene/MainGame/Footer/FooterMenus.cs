/*
 * Builds six footer buttons, ids 0–5, as children of this object, in list order, and starts them
 * all inactive. Each click passes through tap and UI-lock filters. If the chosen menu type is not
 * already the current menu, the click plays a sound, marks that button active and asks the menu
 * manager to change menus.
 */
using System.Collections.Generic;
using app.sound;
using UniRx;
using UnityEngine;

namespace app.scene.maingame.footer
{ 
	public class FooterMenus : Scene.Object
	{
		public FooterMenus setup()
		{
			var settingsList = new List<FooterMenuButton.Settings> ()
			{
				new FooterMenuButton.Settings()
				{
					// Each id must equal the position in this list, because selection indexes
					// _menuButtons by id.
					id = 0,
					menuType = typeof(menu.map.Menu),
					activeName = "bt_menu_map_on_jp_",
					noactiveName = "bt_menu_map_off_jp_",
				},
				new FooterMenuButton.Settings()
				{
					id = 1,
					menuType = typeof(menu.treasure.Menu),
					activeName = "bt_menu_treasure_on_jp_",
					noactiveName = "bt_menu_treasure_off_jp_",
				},
				new FooterMenuButton.Settings()
				{
					id = 2,
					menuType = typeof(menu.drop.Menu),
					activeName = "bt_menu_drop_on_jp_",
					noactiveName = "bt_menu_drop_off_jp_",
				},
				new FooterMenuButton.Settings()
				{
					id = 3,
					menuType = typeof(menu.neighbor.Menu),
					activeName = "bt_menu_neighbor_on_jp_",
					noactiveName = "bt_menu_neighbor_off_jp_",
				},
				new FooterMenuButton.Settings()
				{
					id = 4,
					menuType = typeof(menu.collection.Menu),
					activeName = "bt_menu_collection_on_jp_",
					noactiveName = "bt_menu_collection_off_jp_",
				},
				new FooterMenuButton.Settings()
				{
					id = 5,
					menuType = typeof(menu.others.Menu),
					activeName = "bt_menu_others_on_jp_",
					noactiveName = "bt_menu_others_off_jp_",
				},
			};

			setupMenuButtons (settingsList);

			return this;
		}

		private void setupMenuButtons (List<FooterMenuButton.Settings> settingsList)
		{
			foreach (var settings in settingsList)
			{
				setupMenuButton (settings);
			}

			// All buttons start inactive, so none is highlighted until a selection is made.
			foreach (var menuButton in _menuButtons)
			{
				menuButton.active = false;
			}
		}

		private void setupMenuButton(FooterMenuButton.Settings settings)
		{
			var menuButton = FooterMenuButton.create (gameObject)
				.setup(settings);
			
			_menuButtons.Add (menuButton);

			// The subscription is tied to this object's lifetime through AddTo. Tapping the menu
			// that is already shown does nothing, with no sound.
			menuButton.OnClickAsObservable ()
				.Where (_ => isTapable())
				.Where (_ => !scene.uiLock.isLocked)
				.Subscribe (_ =>
				{
					if (scene.currentMenu == null || scene.currentMenu.GetType () != settings.menuType)
					{
						briteren.framework.Managers.soundManager.requestPlay(SoundResourcesList.Type.決定);
	                    
						メニューボタンを選択状態にする (settings.id);
					}
				})
				.AddTo (gameObject);
		}

		private List<FooterMenuButton> _menuButtons = new List<FooterMenuButton> ();

		private void メニューボタンを選択状態にする(int buttonId)
		{
			Debug.Log ("メニューボタンを選択状態にする: " + buttonId);

			foreach (var menuButton in _menuButtons)
			{
				menuButton.active = false;
			}

			// This relies on ids matching creation order; an id outside 0–5 throws from the list
			// indexer.
			var selectedButton = _menuButtons [buttonId];
			selectedButton.active = true;
			var menuType = selectedButton.settings.menuType;
			scene.menuManager.requestChangeMenu (menuType);
		}

		private bool isTapable ()
		{
			// Taps count only with exactly one touch, and only while the radar, the menu manager
			// and the current menu are all idle.
			if (Input.touchCount != 1) return false;

			if (scene.radar.isBusy ()) return false;

			if (scene.menuManager.isBusy) return false;

            if (scene.currentMenu != null && scene.currentMenu.isBusy) return false;

	        return true;
        }

		/// <summary>
		/// Selects id 0, the map entry in the list. It skips the click filters and plays no sound.
		/// </summary>
		public void マップメニューボタンを選択状態にする()
		{
			メニューボタンを選択状態にする (0);
		}

	}
}
