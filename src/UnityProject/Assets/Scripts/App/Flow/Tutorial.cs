/*
 * Shows the treasure-search tutorial dialog, waits until it has closed and then closes the flow.
 * Its OK callback sets the tutorial flag, which makes Startup's トレジャーを探そう表示 false on later runs.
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
using app.ui;
using app.ui.parts.dialog;


namespace app.flow
{
	public class Tutorial : Flow
	{
		public static Tutorial create(GameObject parent)
		{
			return InstanciateFlow<Tutorial>(parent);
		}

		public Tutorial start()
		{
			StartCoroutine(トレジャーを探そう());
			return this;
		}

		IEnumerator トレジャーを探そう()
		{
			var dialog = トレジャーを探そうダイアログ作成();
			// Polls each frame until the dialog compares equal to null.
			while (dialog != null) {
				yield return null;
			}

			this.Close();
		}


		#region ダイアログ
		//トレジャーを探そうダイアログ
		Dialog トレジャーを探そうダイアログ作成()
		{
			return OKボタン付きダイアログファクトリ.メッセージダイアログ作成("パズドラ連動完了"
				       , Messages.GetMessage("パズドラ連動完了")
				       , Messages.GetMessage("パズドラ連動完了/文言")
				       , () =>
				       { //OKボタンCB
					       DataInterface.flags.チュートリアルフラグ = true;
				       }, null
				       , true)
				.setupDefaultBackKeyAction ();
		}
		#endregion
	}
}
