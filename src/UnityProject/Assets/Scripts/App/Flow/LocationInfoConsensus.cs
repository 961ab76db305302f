/*
 * Asks the user to agree to location use through a dialog and keeps asking until they agree.
 * Agreeing sets the consent flag in DataInterface.flags and closes the flow. Refusing shows a
 * notice whose OK button restarts the consent coroutine, which shows the agreement dialog again.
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


namespace app.flow
{
	public class LocationInfoConsensus : Flow
	{
		// ----------------------------------------------------------------

		public static LocationInfoConsensus create(GameObject parent)
		{
			return InstanciateFlow<LocationInfoConsensus>(parent);
		}

		// ----------------------------------------------------------------

		public LocationInfoConsensus start()
		{
			// Only the first dialog is shown here; everything after it is driven by the dialog
			// callbacks.
			StartCoroutine(位置情報についての同意());
			return this;
		}

		// ----------------------------------------------------------------

		public IEnumerator 位置情報についての同意()
		{
			位置情報利用ダイアログの作成();
			yield return null;
		}


		#region ダイアログ
		//位置情報使用の同意確認ダイアログ
		ui.parts.dialog.Dialog 位置情報利用ダイアログの作成()
		{
			return 同意ボタン付きダイアログファクトリ.ダイアログ作成("位置情報利用ダイアログ"
				       , Messages.GetMessage("位置情報利用")
				       , Messages.GetMessage("位置情報利用/文言")
				       , () =>
				       { //同意時CB
					       DataInterface.flags.位置情報利用同意フラグ = true;
					       this.Close();
				       }, () =>
				       { //不同意時CB
					       // Declining does not close the flow; it leads back to the agreement
					       // dialog through 同意が必要ダイアログ.
					       同意が必要ダイアログ();
				       }
				       , null);
		}


		//位置情報使用の同意が必要ダイアログ
		ui.parts.dialog.Dialog 同意が必要ダイアログ()
		{
			return OKボタン付きダイアログファクトリ.メッセージダイアログ作成("位置情報利用同意が必要ダイアログ"
				       , null
				       , Messages.GetMessage("位置情報利用/同意が必要")
				       , () =>
				       { //OKボタンCB
					       StartCoroutine(位置情報についての同意());
				       }, null
				       , true);
		}
		#endregion
	}
}
