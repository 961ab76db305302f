/*
 * Base for menu content. Its menu property reads the Menu component on the transform's
 * grandparent.
 */
using UnityEngine;
using briteren.framework.util;
using briteren.framework.request;
using System;

namespace app.scene.maingame.menu
{
	public class MenuContent : Scene.Object
	{
		protected Menu menu{
			get {
				return transform.parent.parent.GetComponent<Menu>();
			}
		}
	}
}
