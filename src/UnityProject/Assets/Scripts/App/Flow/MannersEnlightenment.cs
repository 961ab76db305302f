/*
 * Shows a warning dialog about using a phone while walking, waits for it to go away and then
 * closes.
 */
using UnityEngine;
using System.Collections;
using briteren;
using briteren.framework.flow;
using briteren.framework.request;
using briteren.framework.util;
using briteren.framework;
using app;
using app.ui;


namespace app.flow
{
	public class MannersEnlightenment : Flow
	{
		public static MannersEnlightenment create(GameObject parent = null)
		{
			return InstanciateFlow<MannersEnlightenment>(parent);
		}

		public MannersEnlightenment start()
		{
			StartCoroutine(execute());
			return this;
		}

		IEnumerator execute()
		{
			var dialog = 歩きスマホに注意ダイアログの作成();
			// Polls each frame until the dialog compares equal to null after being closed.
			while (dialog != null) {
				yield return null;
			}

			this.Close();
		}


		#region ダイアログ
		//歩きスマホに注意ダイアログ
		ui.parts.dialog.Dialog 歩きスマホに注意ダイアログの作成()
		{
			return OKボタン付きダイアログファクトリ.メッセージダイアログ作成("歩きスマホに注意ダイアログ"
				       , Messages.GetMessage("歩きスマホに注意")
				       , Messages.GetMessage("歩きスマホに注意/文言")
				       , () =>
				       { //OKボタンCB
				       }, null
				       , true);
		}
		#endregion


		/// <summary>
		/// Whatever path closes the flow, the walking-warning request flag on TextingWhileWalking
		/// is cleared after the base close.
		/// </summary>
		public override void Close()
		{
			base.Close ();
			TextingWhileWalking.instance.歩きスマホ警告リクエスト = false;
		}
	}
}
