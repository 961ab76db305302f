/*
 * Maps each menu type to a function that builds that menu under a given root and runs its setup.
 * The static constructor fills the table with fourteen entries before first use.
 * menuCreateFunction returns the matching function, which callers invoke with the menu root.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace app.scene.maingame.menu
{
	public static class MenuFactory
	{
		/// <summary>
		/// Keyed by the exact runtime Type, so a subclass that is not listed here has no entry.
		/// </summary>
		static Dictionary<Type,Func<GameObject,Menu>> menuCreateFunctions;
		/// <summary>
		/// The Dictionary indexer throws KeyNotFoundException for a type with no entry, so only the
		/// types registered below can be created.
		/// </summary>
		public static Func<GameObject,Menu> menuCreateFunction(Type type){
			return menuCreateFunctions [type];
		}
		static MenuFactory(){
			// Each create is followed by setup in one expression, so every function returns a menu
			// that is ready to use. The drop menu is the only one set up with a null argument.
			menuCreateFunctions = new Dictionary<Type, Func<GameObject, Menu>> {
				{
					typeof(app.scene.maingame.menu.sync.Menu),
					menuRoot=>app.scene.maingame.menu.sync.Menu.create (menuRoot).setup()
				},
				{
					typeof(app.scene.maingame.menu.map.Menu),
					menuRoot=>app.scene.maingame.menu.map.Menu.create (menuRoot).setup()
				},
				{
					typeof(app.scene.maingame.menu.mail.Menu),
					menuRoot=>app.scene.maingame.menu.mail.Menu.create (menuRoot).setup()
				},
				{
					typeof(app.scene.maingame.menu.treasure.Menu),
					menuRoot=>app.scene.maingame.menu.treasure.Menu.create (menuRoot).setup()
				},
				{
					typeof(app.scene.maingame.menu.treasure.qr.Menu),
					menuRoot=>app.scene.maingame.menu.treasure.qr.Menu.create (menuRoot).setup()
				},
				{
					typeof(app.scene.maingame.menu.drop.Menu),
					menuRoot=>app.scene.maingame.menu.drop.Menu.create (menuRoot).setup(null)
				},
				{
					typeof(app.scene.maingame.menu.neighbor.Menu),
					menuRoot=>app.scene.maingame.menu.neighbor.Menu.create (menuRoot).setup()
				},
				{
					typeof(app.scene.maingame.menu.others.Menu),
					menuRoot=>app.scene.maingame.menu.others.Menu.create (menuRoot).setup()
				},
				{
					typeof(app.scene.maingame.menu.collection.Menu),
					menuRoot=>app.scene.maingame.menu.collection.Menu.create (menuRoot).setup()
				},

				{
					typeof(app.scene.maingame.menu.achievement.Menu),
					menuRoot=>app.scene.maingame.menu.achievement.Menu.create (menuRoot).setup()
				},
				{
					typeof(app.scene.maingame.menu.codeScan.Menu),
					menuRoot=>app.scene.maingame.menu.codeScan.Menu.create (menuRoot).setup()
				},
				{
					typeof(app.scene.maingame.menu.battle.Menu),
					menuRoot=>app.scene.maingame.menu.battle.Menu.create (menuRoot).setup()
				},
				{
					typeof(app.scene.maingame.menu.battle.partyEdit.Menu),
					menuRoot=>app.scene.maingame.menu.battle.partyEdit.Menu.create (menuRoot).setup()
				},
				{
					typeof(app.scene.maingame.menu.battle.ready.Menu),
					menuRoot=>app.scene.maingame.menu.battle.ready.Menu.create (menuRoot).setup()
				}
			};
		}
	}
}
