/*
 * Replaces the main game scene's current menu with one built by the factory passed to create,
 * while holding an input lock and a critical-section lock bound to the flow's gameObject. The flow
 * closes only after the menu manager's change has completed.
 */
using System;
using System.Collections;
using UnityEngine;
using briteren.framework;
using app.scene.maingame;
using app.scene.maingame.menu;
using app.ui;

namespace app.flow.menu
{
	public class Chnage : briteren.framework.flow.Flow
	{
		/// <summary>
		/// Receives the menu root object and returns the new menu; it is handed unchanged to
		/// changeMenu.
		/// </summary>
		System.Func<GameObject, app.scene.maingame.menu.Menu>				_createFunc;
		
		public static app.flow.menu.Chnage create (System.Func<GameObject, app.scene.maingame.menu.Menu> createFunc)
		{
			var flow = briteren.framework.flow.Flow.InstanciateFlow<app.flow.menu.Chnage> ();
			flow._createFunc = createFunc;
			
			return flow;
		}
		
		public Chnage start ()
		{
			Managers.inputManager.inputLock(gameObject, 5.0f);
			Framework.criticalSectionLock(gameObject);
			
			StartCoroutine(メニュー変更());
			
			return this;
		}
		
		public IEnumerator メニュー変更 ()
		{
			var menuManager = Scene.instance.body.menuManager;
			yield return WaitComplete(menuManager.changeMenu(_createFunc));
			
			Close ();
		}
	}
}
