/*
 * Shows the welcome dialog, waits for it to close and then closes the flow; its OK callback sets
 * the welcome flag, which Startup checks to skip this flow afterward.
 */
using UnityEngine;
using System.Collections;
using briteren;
using briteren.framework.flow;
using briteren.framework;
using app;
using app.data;
using app.ui;
using app.ui.parts.dialog;


namespace app.flow
{
	public class Wellcome : Flow
	{
		public static Wellcome create(GameObject parent)
		{
			return InstanciateFlow<Wellcome>(parent);
		}

		public Wellcome start()
		{
			StartCoroutine(ようこそ());
			return this;
		}

		public IEnumerator ようこそ()
		{
			var dialog = ようこそダイアログの作成();
			// Polls each frame until the dialog compares equal to null.
			while (dialog != null) {
				yield return null;
			}

			this.Close();
		}


		#region ダイアログ
		//ようこそダイアログ
		Dialog ようこそダイアログの作成()
		{
			return OKボタン付きダイアログファクトリ.メッセージダイアログ作成("ようこそダイアログ"
				       , Messages.GetMessage("ようこそ！")
				       , Messages.GetMessage("ようこそ！/文言")
				       , () =>
				       { //OKボタンCB
					       DataInterface.flags.ようこそフラグ = true;
				       }, null
				       , true);
		}
		#endregion
	}
}
