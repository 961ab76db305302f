/*
 * A menu entry's label and the action run when it is tapped.
 */
using System;

namespace app.scene.maingame.menu.others
{
	public class MenuItem
	{
		public string name;
		public Action action;
	}
}
