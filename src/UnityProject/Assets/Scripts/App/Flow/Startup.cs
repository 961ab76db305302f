/*
 * Runs the first-launch dialogs in order: the welcome flow if the welcome flag is unset, then the
 * treasure tutorial flow if the account is linked and the tutorial flag is unset. It waits for
 * each flow to finish before starting the next, then closes.
 */
using UnityEngine;
using System.Collections;
using briteren;
using briteren.framework.flow;
using briteren.framework.request;
using briteren.framework.util;
using briteren.framework;
using app;
using app.data;
using app.request;
using app.ui;


namespace app.flow
{
	public class Startup : Flow
	{
		public static Startup create()
		{
			return InstanciateFlow<Startup>();
		}

		public Startup start()
		{
			StartCoroutine (様々な処理());
			return this;
		}

		public IEnumerator 様々な処理()
		{
			if (ようこそダイアログ表示) {
				yield return WaitComplete(RequestFactory.ようこそフロー(gameObject));
			}
			if (トレジャーを探そう表示) {
				yield return WaitComplete(RequestFactory.トレジャーを探そうフロー(gameObject));
			}
			Close ();
		}







		#region コンディション

		bool 位置情報についての同意表示
		{
			get { return !DataInterface.flags.位置情報利用同意フラグ; }
		}

		bool ようこそダイアログ表示
		{
			get { return !DataInterface.flags.ようこそフラグ; }
		}

		bool 歩きスマホに注意表示
		{
			get {
				return true;
			}
		}

		/// <summary>
		/// Both conditions must hold, so an unlinked account does not get the tutorial.
		/// </summary>
		bool トレジャーを探そう表示
		{
			get {
				return App.link.isLinked && !DataInterface.flags.チュートリアルフラグ;
			}
		}
		#endregion


	}
}
