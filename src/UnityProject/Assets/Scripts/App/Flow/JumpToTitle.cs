/*
 * Asks the app to jump to the title screen and closes itself at once; open is shorthand for create
 * followed by start.
 */
using UnityEngine;
using briteren;
using briteren.framework.flow;
using briteren.framework.request;
using briteren.framework.util;
using briteren.framework;


namespace app.flow
{
	public class JumpToTitle : Flow
	{
		public static JumpToTitle open()
		{
			return create().start();
		}

		public static JumpToTitle create()
		{
			return InstanciateFlow<JumpToTitle>();
		}

		public JumpToTitle start()
		{
			App.RequestJumpToTitle();
			this.Close();

			return this;
		}

	}

}
