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
			JumpToTitle flow = InstanciateFlow<JumpToTitle>();

			return flow;
		}

		public JumpToTitle start()
		{
			App.RequestJumpToTitle();
			this.Close();

			return this;
		}

	}

}
